using Toolbox.Util.Resources;
using UI.List;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A class that Manages a UIGrid for you! Simplifies Adding, Removing, Sorting and Filtering UIView based controllers
/// </summary>
/// <typeparam name="T"></typeparam>
[RequireComponent(typeof (UIGrid))]
public abstract class UIListController<T> : MonoBehaviour where T : ViewController
{
    /// <summary>
    /// Invoked when an item is clicked in the list, (T) the item and (bool) its new selected state.
    /// </summary>
    public Action<T,bool> OnItemClicked;

    /// <summary>
    /// Dictionary for Mapping Item names to item controllers.
    /// </summary>
    private readonly Dictionary<string, T> listItemsNameMap = new Dictionary<string, T>();

    /// <summary>
    /// All controllers in the UIList. They may not be built though, only the ones that pass all filter tests are shown, and will be parented.
    /// Internally we store them all here, so that we may resort/show none then more as required.
    /// </summary>
    private readonly List<T> listItems = new List<T>();

    /// <summary>
    /// Filters to apply to each UIListController Item.
    /// </summary>
    protected readonly List<Filter<T>> filters = new List<Filter<T>>();

    /// <summary>
    /// All controllers currently selected in the list.
    /// </summary>
    public readonly List<T> selectedItemControllers = new List<T>();

    /// <summary>
    /// Required for Dragging the List with swip gestures correctly.
    /// </summary>
    private UIDraggablePanel parentPanel;

    /// <summary>
    /// The Grid Component controlling list positioning.
    /// </summary>
    private UIGrid grid;

    /// <summary>
    /// The Rule to sort the list with.
    /// </summary>
    private SortRule<T> sortRule;

    /// <summary>
    /// Only true once the controller is fully loaded.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// We only Reposition and reset the grid positions once per FixedUpdate. So, we keep track of changes with this private flag.
    /// </summary>
    private bool changeOccured;

    /// <summary>
    /// Control Selection Behavior in the List.
    /// </summary>
    public SelectionModel selectionModel;

    /// <summary>
    /// When disabled the list does not respond to input, on an error state for example it may be disabled.
    /// </summary>
    public bool IsDisabled;

    // Cache Parent Panel...
    private void Awake()
    {
        // The grid is fetched in Awake so that SortItems and OnViewEnabled can use it before Start
        // runs.
        grid = GetComponent<UIGrid>();
        // This requires the direct parent to carry a UIDraggablePanel. Without one, Start and
        // FixedUpdate fail when they reset the panel position.
        parentPanel = transform.parent.GetComponent<UIDraggablePanel>();
    }

    /// <summary>
    /// Show the initial grid positions.
    /// </summary>
    private void Start()
    {
        // This is set before the first Reposition so that changes queued earlier are applied on
        // the next FixedUpdate.
        initialized = true;
        grid.Reposition();
        parentPanel.ResetPosition();
    }

    /// <summary>
    /// When something changes (an item or its order)
    /// we want to delay that single call until after all items are loaded to do it once.
    /// </summary>
    private void FixedUpdate()
    {
        if (changeOccured) // Then list has changed and we should reposition.
        {
            // The flag is cleared even before initialization. Changes made before Start are then
            // covered by Start's own Reposition.
            changeOccured = false;
            // The controller has loaded!
            if (initialized)
            {
                grid.Reposition();
                parentPanel.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Returns the <see cref="Count"/> of Enabled ListElements.
    /// </summary>
    public int Count
    {
        get
        {
            var count = 0;

            // Only items that have passed the filters count. Disabled items stay in listItems but
            // are not counted.
            foreach (var listItem in listItems)
            {
                if (listItem.IsEnabled)
                {
                    count++;
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Add Items to The UIGrid Managed By this UIListController.
    /// </summary>
    /// <param name="viewControllers">The controllers to add to the grid.</param>
    public void AddItems(params T[] viewControllers)
    {
        // Ensures all Items Loaded before Sorting!
        var loadingStatuses = new HashSet<LoadingStatus>();

        foreach (var viewController in viewControllers)
        {
            // A HashSet holds each distinct LoadingStatus once. The wait below still covers every
            // item.
            loadingStatuses.Add(EnableAndParent(viewController));
        }

        // Items join listItems straight away, before their views load. Sorting and filtering wait
        // for the coroutine.
        listItems.AddRange(viewControllers);

        if (enabled)
        {
            // A disabled behaviour cannot start the coroutine. The items are then kept but never
            // sorted or filtered here.
            StartCoroutine(OnElementsLoaded(loadingStatuses));
        }
        else
        {
            Debug.LogWarning(
                "For some reason Additems is being added to UIListController Object when it's currentely destroyed or disabled");
        }
    }

    /// <summary>
    /// Returns all items that pass the given filter.
    /// </summary>
    /// <param name="filter">The filter to test the items against.</param>
    /// <returns></returns>
    public List<T> GetItems(Func<T,bool> filter)
    {
        var result = new List<T>();

        foreach (var listItem in listItems)
        {
            if (filter.Invoke(listItem))
            {
                result.Add(listItem);
            }
        }

        return result;
    }

    /// <summary>
    /// Removes all ViewControllers from the list, destroys them, and updates the UIGrid.
    /// </summary>
    /// <param name="viewControllers"></param>
    public void RemoveItems(params T[] viewControllers)
    {
        foreach (var viewController in viewControllers)
        {
            // The map is keyed by the view's GameObject name, so a view renamed outside SortItems
            // would miss this removal.
            listItemsNameMap.Remove(viewController.View.gameObject.name);
            selectedItemControllers.Remove(viewController);
            listItems.Remove(viewController);
            viewController.Destroy();
        }

        // Update Positions
        changeOccured = true;
    }


    /// <summary>
    /// Remove All Items From this List.
    /// </summary>
    public void RemoveAllItems()
    {
        // Destroy All Controllers.
        foreach (var controller in listItems)
        {
            // The name map is cleared per item here. SortItems rebuilds it fully on the next sort.
            listItemsNameMap.Remove(controller.View.gameObject.name);
            controller.Destroy();
        }

        // Clear Collections.
        listItems.Clear();
        selectedItemControllers.Clear();

        // Update Positions.
        changeOccured = true;
    }

    /// <summary>
    /// Sorts all list items based on current <see cref="sortRule"/>.
    /// It also updates name mapping.
    /// </summary>
    private void SortItems()
    {
        if (sortRule != null)
        {
            listItems.Sort(sortRule);
        }

        // We need to rebuild the Name Map now that the item order has changed!

        // Then Rename everything so that alphanumerical order (how UIGrid Sorts) is the same as index order.
        listItemsNameMap.Clear();

        // Zero-padded names keep UIGrid's alphanumeric order the same as the list order. For
        // example, index 7 becomes "Item_0007", which sorts before "Item_0010". Past 9999 items
        // the padding grows and the order can break.
        for (var i = 0; i < listItems.Count; i++)
        {
            var itemController = listItems[i];
            var name = "Item_" + i.ToString("0000");
            itemController.View.gameObject.name = name;
            // Click lookups rely on this map, so it must be rebuilt after every rename.
            listItemsNameMap[name] = itemController;
        }

        if (grid != null)
        {
            grid.Reposition();
        }
    }

    private IEnumerator OnElementsLoaded(HashSet<LoadingStatus> loadingStatuses)
    {
        // First Wait For Everything we are waiting for to load.
        var all = false;

        // The check runs once per frame until every status reports IsDone. An empty set finishes
        // after one frame.
        while (!all)
        {
            all = true;
            foreach (var ls in loadingStatuses)
            {
                if (!ls.IsDone)
                {
                    all = false;
                    break; // break from foreach then the next frame do check again.     
                }
            }

            // It yields even after all items are done, so sorting always happens at least one
            // frame later.
            yield return 0; // do None frame check.
        }


        // Sorting comes before filtering so that item names are final before filters hide items.
        SortItems();
        UpdateFilters(); // First time we are building and positioning, Hide all items we shouldn't show.
    }

    private LoadingStatus EnableAndParent(T viewController)
    {
        return viewController.Enable(uiView => OnViewEnabled(viewController, uiView));
    }

    private void OnViewEnabled(T viewController, UIView view)
    {
        // Ensure we can drag our content.
        var uiDragPanelContents = view.gameObject.AddComponent<UIDragPanelContents>();
        // Items need UIDragPanelContents so that swipes over them scroll the parent panel.
        uiDragPanelContents.draggablePanel = parentPanel;

        // Update Filtered State for the current filters.
        UpdateFilteredState(viewController);

        // The view is reparented under the grid and reset, so the grid positions it from a clean
        // local transform.
        view.transform.parent = grid.transform;
        view.transform.localPosition = Vector3.zero;
        view.transform.localRotation = Quaternion.identity;
        view.transform.localScale = Vector3.one;
        // The view takes the grid's layer so that the same UI camera renders it.
        view.gameObject.layer = grid.gameObject.layer;

        // So that we may associate the views with our controllers again in the click event
        UIEventListener.Get(view.gameObject).onClick += OnClick_Item;
    }

    private void OnClick_Item(GameObject go)
    {
        if (IsDisabled)
        {
            return;
        }

        // Views are found by name, so a click on a view removed from the map only logs an error.
        if (listItemsNameMap.ContainsKey(go.name))
        {
            var item = listItemsNameMap[go.name];
            var isSelected = UpdateSelectedState(item);

            // Invoke click event.
            if (OnItemClicked != null)
            {
                OnItemClicked(item,isSelected);
            }
        } 
        else
        {
            Debug.LogError("On Click Event was mapped to object that was already removed from UIListController?!");
        }
    }

    /// <summary>
    /// Allows you to change the sort rule, setting "sort" to false allows you to set many without redundancy.
    /// </summary>
    /// <param name="sortRule">The new SortRule to apply, null means no sorting.</param>
    /// <param name="sort">Whether to sort once the sort rule has been set.</param>
    public void SetSortRule(SortRule<T> sortRule, bool sort = true)
    {
        this.sortRule = sortRule;
        if (sort)
        {
            SortItems();
        }

        // So lets UpdatePositions in FixedUpdate
        changeOccured = true;
    }

    /// <summary>
    /// Removes all current filters.
    /// </summary>
    /// <param name="refreshList">Should the List be refreshed once cleared?</param>
    public void ClearFilters(bool refreshList = true)
    {
        Debug.Log("Clearing Filters.");
        filters.Clear();

        if (refreshList)
        {
            UpdateFilters();
        }
    }

    /// <summary>
    /// Add the given filters into the filters collection.
    /// </summary>
    /// <param name="filtersToAdd"></param>
    public void AddFilters(params Filter<T>[] filtersToAdd)
    {
        filters.AddRange(filtersToAdd);
        Debug.Log("Adding filters new count: " + filters.Count);
        UpdateFilters();
    }

    /// <summary>
    /// Remove these filters from the filters collection.
    /// </summary>
    /// <param name="filtersToRemove"></param>
    public void RemoveFilters(params Filter<T>[] filtersToRemove)
    {
        foreach (var filter in filtersToRemove)
        {
            filters.Remove(filter);
        }

        UpdateFilters();
    }

    private void UpdateFilters()
    {
        // if there are no filters, enable every item.
        if (filters.Count == 0)
        {
            // Enable each ViewController that is not enabled
            foreach (var controller in listItems)
            {
                if (!controller.IsEnabled)
                {
                    controller.Enable(null);
                }
            }
        }
        // if there are filters, apply them.
        else
        {
            UpdateFilteredState(listItems.ToArray());
        }

        // Update Positions
        changeOccured = true;
    }

    /// <summary>
    /// An item is shown only when it passes every filter. It is only enabled or disabled when its
    /// state really changes, which avoids reloading views that are already shown.
    /// </summary>
    private void UpdateFilteredState(params T[] viewControllers)
    {
        foreach (var viewController in viewControllers)
        {
            var filterMatchesViewController = filters.TrueForAll(filter => filter.MatchesFilter(viewController));

            if (filterMatchesViewController && !viewController.IsEnabled)
            {
                viewController.Enable();
            }
            else if (!filterMatchesViewController && viewController.IsEnabled)
            {
                viewController.Disable();
            }
        }
    }

    public void UnselectItems()
    {
        foreach (var viewController in selectedItemControllers)
        {
            viewController.Selected = false;
        }

        selectedItemControllers.Clear();
    }

    private bool UpdateSelectedState(T viewController)
    {
        var selected = true;

        // NONE always reports the item as unselected. ONE keeps a clicked item selected when it is
        // clicked again. ONE_UNSELECTABLE and MANY toggle the item.
        switch (selectionModel)
        {
            case SelectionModel.NONE:
                selected = false;
                break;
            case SelectionModel.ONE:
                if (!selectedItemControllers.Contains(viewController))
                {
                    SelectItem(viewController);
                }
                break;
            case SelectionModel.ONE_UNSELECTABLE:
                if (selectedItemControllers.Contains(viewController))
                {
                    selectedItemControllers.Remove(viewController);
                    selected = false;
                }
                else
                {
                    SelectItem(viewController);
                }
                break;
            case SelectionModel.MANY:
                if (selectedItemControllers.Contains(viewController))
                {
                    selectedItemControllers.Remove(viewController);
                    selected = false;
                }
                else
                {
                    selectedItemControllers.Add(viewController);
                    selected = true;
                }
                break;
        }

        // The visual state is set here for every model, including the item SelectItem has just
        // added.
        viewController.Selected = selected;

        return selected;
    }

    private void SelectItem(T viewController)
    {
        // Every other selection is cleared first, so at most one item is selected.
        foreach (var controller in selectedItemControllers)
        {
            controller.Selected = false;
        }

        selectedItemControllers.Clear();
        selectedItemControllers.Add(viewController);
    }
}
