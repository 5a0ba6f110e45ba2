/*
 * War result popup elements 0 to 5; the won, lost and tie groups are separate members.
 */
namespace Mech.UI.Views
{
    public enum WarResultPopupElement
    {
        btn_brag = 0,
        btn_continue = 1,
        grp_you_lost = 2,
        grp_you_tie = 3,
        grp_you_won = 4,
        lbl_rank = 5,
    }
}
