/// <summary>
/// How a UIListController selects its items on click: NONE never selects, ONE keeps the clicked
/// item selected, ONE_UNSELECTABLE and MANY toggle it.
/// </summary>
public enum SelectionModel
{
  NONE,
  ONE,
  ONE_UNSELECTABLE,
  MANY,
}
