using System.Linq;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Model.Player.Settings;
using Mech.Model.Ship;
using Mech.UI.Views;
using Player;
using UnityEngine;
using Xunit;
using static Mech.Tests.Game.GameDriver;

namespace Mech.Tests.Game
{
  /// <summary>
  /// The hangar's jobs as a new player runs them from the main menu's btn_mech: assemble,
  /// disassemble, swap a part, reorder, rename, paint, enhance, stats and help, and back.
  /// </summary>
  public class HangarTests : IClassFixture<GameDriver>
  {
    private readonly GameDriver game;

    public HangarTests (GameDriver game)
    {
      this.game = game;
    }

    private static Ship Ship => GameContainer.Player.SelectedShip;

    // A label of the hangar view itself (the mech slots have labels of the same names).
    private static string HangarLabel (Hangar2DUIElement element)
    {
      return GameObject.Find("/UI Root/Camera/HangarUI2D(Clone)").GetComponent<UIView>().GetLabel(element);
    }

    private string StartInHangar (string playerName)
    {
      string dataPath = game.NewDataPath();
      game.StartAsNewPlayer(playerName, dataPath);
      // A new player's first login shows the daily rewards popup over the main menu.
      WaitFor(() => Active("btn_collect") != null);
      Click("btn_close");
      EnterHangar();
      return dataPath;
    }

    private static void EnterHangar ()
    {
      Click("btn_mech");
      WaitFor(() => GameObject.Find("/UI Root/Camera/HangarUI2D(Clone)") != null && GameObject.Find("/UI Root/PopupCamera/LoadingMenu(Clone)") == null);
    }

    // The whole GUI is greyed out from a request until the server's answer.
    private static void WaitForServer ()
    {
      WaitFor(() => UIElement.GlobalEnabledCounter >= 0);
    }

    // The back button takes a moment to come back after each step back.
    private static void Back ()
    {
      EngineHost.RunFor(0.6);
      Click("btn_back");
    }

    // Taps an inventory entry that the list shows (default: the first) and returns its part.
    private static MechPart TapInventoryItem (int index = 0)
    {
      GameObject entry = null;
      WaitFor(() => (entry = Active("uilist_inventory").transform.Cast<Transform>().Select(child => child.gameObject)
        .Where(child => child.activeInHierarchy).ElementAtOrDefault(index)) != null);
      MechPart part = Active("uilist_inventory").GetComponent<Mech.UI.Views.Hangar.UIListItemViewController>()
        .GetItems(controller => controller.View != null && controller.View.gameObject == entry)[0].GetItem();
      Click(entry.name);
      return part;
    }

    // Taps the part in the 3D scene, then the first stored part that fits it and the equip button.
    private static MechPart EquipFirstFitting (string sceneButton)
    {
      Click(sceneButton);
      MechPart part = TapInventoryItem();
      Click("btn_equip_item");
      return part;
    }

    private static void AssembleSecondMech (string name)
    {
      Click("btn_mech_select 2");
      Click("btn_select_pilot");
      TapInventoryItem();
      Click("btn_equip_pilot");
      foreach (string part in new[] { "TorsoButton", "LegsButton", "LeftArmButton", "RightArmButton" })
      {
        EquipFirstFitting(part);
      }
      Click("btn_build_mech");
      WaitFor(() => Active("btn_rename") != null);
      Assert.StartsWith("typed", Commands.Type("lbl_mech_name", name));
      Click("btn_rename");
    }

    [Fact]
    public void NewPlayerAssemblesASecondMechFromStoredPartsThenDisassemblesIt ()
    {
      StartInHangar("Builder");
      Assert.Equal(5, GameContainer.Player.MechPartsStorage.Items.Count);

      // A name the mech name rule refuses keeps the popup open and sends nothing.
      AssembleSecondMech("X");
      Assert.StartsWith("Invalid Mech Name", Label("lbl_error"));
      Click("btn_close");
      Assert.Single(Ship.Mechs);

      Click("btn_build_mech");
      WaitFor(() => Active("btn_rename") != null);
      Assert.StartsWith("typed", Commands.Type("lbl_mech_name", "Bolt"));
      Click("btn_rename");
      WaitFor(() => Ship.Mechs.ContainsKey(1) && Ship.Mechs[1].Mech3D != null && Active("btn_disassemble") != null);
      Assert.Equal("Bolt", Ship.Mechs[1].Name);
      Assert.Empty(GameContainer.Player.MechPartsStorage.Items);
      Assert.Equal("Bolt", HangarLabel(Hangar2DUIElement.lbl_mech_name));
      Assert.Same(Ship.Mechs[1].Mech3D.BaseMechObject.transform.parent.gameObject, GameObject.Find("HangarScene(Clone)/Lift/MechSlot"));

      // Back at the main menu and in again: with no parts left, the third slot cannot be chosen.
      Click("btn_home");
      WaitFor(MainMenuShown);
      EnterHangar();
      Click("btn_mech_select 3");
      WaitFor(() => Active("ErrorPopupView(Clone)") != null);
      Click("Close");

      Click("btn_mech_select 2");
      Click("btn_disassemble");
      WaitFor(() => Ship.Mechs.Count == 1);
      Assert.Equal(5, GameContainer.Player.MechPartsStorage.Items.Count);

      // The last mech stays.
      Back();
      Click("btn_mech_select 1");
      Click("btn_disassemble");
      WaitFor(() => Active("InformationPopupView(Clone)") != null);
      Assert.Equal("You cannot disassemble your last mech.", Label("Message"));
      Assert.Single(Ship.Mechs);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewPlayerMovesAndRenamesAMechAndFindsItSoAtTheNextLogin ()
    {
      string dataPath = StartInHangar("Mover");
      PlayerMech mech = Ship.Mechs[0];

      Click("btn_move_down 1");
      WaitForServer();
      Assert.Same(mech, Ship.Mechs[1]);
      Assert.False(Ship.Mechs.ContainsKey(0));

      Click("btn_mech_select 2");
      Click("btn_mech_rename");
      WaitFor(() => Active("btn_rename") != null);
      // The server's rule, as the refusal says: letters, numbers and . - only.
      Assert.StartsWith("typed", Commands.Type("lbl_mech_name", "Zed 1"));
      Click("btn_rename");
      Assert.StartsWith("Invalid Mech Name", Label("lbl_error"));
      Assert.StartsWith("typed", Commands.Type("lbl_mech_name", "\b\b-1"));
      Click("btn_rename");
      WaitFor(() => mech.Name == "Zed-1");
      Assert.Equal("Zed-1", HangarLabel(Hangar2DUIElement.lbl_mech_name));
      Assert.Empty(EngineHost.Exceptions);

      Quit();
      game.Start(dataPath);
      WaitFor(MainMenuShown);
      Assert.Equal(new[] { 1 }, Ship.Mechs.Keys);
      Assert.Equal("Zed-1", Ship.Mechs[1].Name);
    }

    [Fact]
    public void NewPlayerSwapsAPartOfTheMechAndEnhancesAnotherBySacrificingStoredParts ()
    {
      StartInHangar("Enhancer");
      PlayerMech mech = Ship.Mechs[0];
      Click("btn_mech_select 1");

      ArmMechPart oldArm = mech.LeftArm;
      MechPart newArm = EquipFirstFitting("LeftArmButton");
      WaitFor(() => mech.LeftArm == newArm);
      Assert.Contains(oldArm.UniqueId, GameContainer.Player.MechPartsStorage.Items.Keys);
      Assert.DoesNotContain(newArm.UniqueId, GameContainer.Player.MechPartsStorage.Items.Keys);

      // Enhancing the torso (once the list shows the arm that came back): the preview of two
      // sacrifices, then the server's answer.
      WaitForServer();
      EngineHost.RunFor(0.5);
      Click("TorsoButton");
      Click("btn_enhance_part");
      Click("btn_help_enhance");
      WaitFor(() => Active("HelpEnhancementPopup(Clone)") != null);
      Click("btn_close");
      TorsoMechPart torso = mech.Torso;
      int gold = Ship.GoldInStorages;
      MechPart first = TapInventoryItem();
      TapInventoryItem(1);
      Assert.Equal("Cost: 200", HangarLabel(Hangar2DUIElement.lbl_enhance_cost));
      string previewLevel = HangarLabel(Hangar2DUIElement.lbl_enhance_lvl);
      Click("btn_commit_enhance");
      WaitFor(() => torso.Level > 1);
      Assert.Equal("Lv. " + torso.Level, previewLevel);
      Assert.Equal(gold - 200, Ship.GoldInStorages);
      Assert.Equal(3, GameContainer.Player.MechPartsStorage.Items.Count);
      Assert.DoesNotContain(first.UniqueId, GameContainer.Player.MechPartsStorage.Items.Keys);
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewPlayerPaintsTheLegsOfAMechForDiamondsAndEditsThePalette ()
    {
      StartInHangar("Painter");
      PlayerMech mech = Ship.Mechs[0];
      int diamonds = GameContainer.Player.Diamonds;
      Click("btn_mech_select 1");
      Click("btn_show_color_panel");

      // Choosing the saved colour again costs nothing.
      Click("LegsButton");
      Click("sprite_color_2");
      Click("sprite_color_1");
      Click("btn_color_continue");
      Assert.Equal("Total: 0 diamonds", Label("lbl_color_cost"));

      Click("LegsButton");
      Click("sprite_color_2");
      Click("btn_color_continue");
      Assert.Equal("Total: 2 diamonds", Label("lbl_color_cost"));
      Click("btn_commit_changes");
      WaitFor(() => Active("btn_continue") != null);
      Assert.Equal("2", Label("lbl_cost"));
      Click("btn_continue");
      WaitFor(() => mech.Legs.Color.Equals(new Color32(0xB0, 0x30, 0x30, 255)));
      Assert.Equal(diamonds - 2, GameContainer.Player.Diamonds);
      Assert.Equal((diamonds - 2).ToString(), Label("lbl_diamonds"));

      // The palette's third colour, picked from the colour texture, is kept as a player setting.
      Click("btn_edit_palette");
      WaitFor(() => Active("texture_colors") != null);
      Click("sprite_color_3");
      Click("texture_colors");
      Assert.Equal(0, GameContainer.Player.PlayerSettings.Get(PlayerSettingKey.COLOR_SLOT_3, -1));
      Click("btn_close");
      Click("btn_hide_color_panel");
      Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void NewPlayerViewsTheStatsOfTheMechAndAPartAndTheHelpThenGoesBackToTheMainMenu ()
    {
      StartInHangar("Viewer");
      PlayerMech mech = Ship.Mechs[0];
      Assert.Equal("Power " + mech.MechStats.TotalPower, Label("lbl_power"));
      Assert.Equal("HP " + mech.MechStats.TotalHp, Label("lbl_hp"));
      Click("btn_help_hangarslot");
      WaitFor(() => Active("HelpHangarSlotsPopup(Clone)") != null);
      Click("btn_close");
      // Back on the mech selection stays there.
      Click("btn_back");
      EngineHost.RunFor(0.6);

      Click("btn_mech_select 1");
      Click("LegsButton");
      UIView part = GameObject.Find("/UI Root/Camera/HangarUI2D(Clone)").GetComponent<UIView>().GetSubView(Hangar2DUIElement.subview_selected_item);
      Assert.Equal("Biped Legs", part.GetLabel(ItemUI2DElement.lbl_item_name));
      Assert.Equal("Lv. 1/5", part.GetLabel(ItemUI2DElement.lbl_item_lvl));
      Assert.Equal("HP", part.GetLabel(ItemUI2DElement.lbl_stat_1_type));

      Click("btn_help_mechstats");
      WaitFor(() => Active("HelpHangarMenuPopup(Clone)") != null);
      Click("btn_close");
      WaitFor(() => Active("HelpHangarMenuPopup(Clone)") == null);

      // The pilot of an empty slot shows no skill to tap.
      Click("btn_select_pilot");
      Back();
      Back();
      Click("btn_mech_select 2");
      EngineHost.RunFor(0.6);
      Click("btn_select_pilot");
      EngineHost.RunFor(0.6);
      Commands.Click("btn_skill_1");

      Click("btn_home");
      WaitFor(MainMenuShown);
      Assert.Empty(EngineHost.Exceptions);
    }
  }
}
