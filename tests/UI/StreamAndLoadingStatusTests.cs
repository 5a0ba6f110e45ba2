/*
 * Checks two utilities without the game: XMLInStream reading nested elements into ref variables
 * that keep their values when an attribute is missing, and LoadingStatus being done only when it
 * and every child in its tree are complete.
 */
using System.Collections.Generic;
using Toolbox.Util.Resources;
using Xunit;

namespace Mech.Tests.UI
{
  public class StreamAndLoadingStatusTests
  {
    [Fact]
    public void XmlInStreamWalksElementsAndKeepsDefaultsForMissingAttributes ()
    {
      XMLInStream stream = new XMLInStream("<root><items><item id='3' rate='1.5' on='true'>7</item><item>8</item></items></root>");
      Assert.True(stream.Has("items"));
      Assert.False(stream.Has("nothing"));

      List<int> ids = new List<int>();
      List<int> contents = new List<int>();
      stream.Start("items").List("item", item =>
      {
        // Each value starts at a default; the second item has no id attribute, so its id stays -1,
        // giving ids {3, -1}.
        int id = -1;
        float rate = 0f;
        bool on = false;
        int content = 0;
        item.Attribute("id", ref id).Attribute("rate", ref rate).Attribute("on", ref on).Content(ref content);
        ids.Add(id);
        contents.Add(content);
      }).End();
      Assert.Equal(new[] { 3, -1 }, ids);
      Assert.Equal(new[] { 7, 8 }, contents);
    }

    [Fact]
    public void LoadingStatusIsDoneWhenItAndAllItsChildrenAre ()
    {
      LoadingStatus parent = LoadingStatus.COMPLETED_LOADING_STATUS("parent");
      Assert.True(parent.IsDone);

      LoadingStatus child = new LoadingStatus("child") { Progress = 0.95f };
      // SetChildLoadingStatus returns the parent for chaining, and the null call leaves the child
      // in place, as the next check shows.
      Assert.Same(parent, parent.SetChildLoadingStatus(child).SetChildLoadingStatus(null));
      Assert.False(parent.IsDone);
      Assert.True(parent.Progress < LoadingStatus.COMPLETED_PROGRESS);

      // The constructor's second argument makes the grandchild a child of child; though child
      // reaches complete progress, the unfinished grandchild keeps parent undone.
      new LoadingStatus("grandchild", child);
      child.Progress = LoadingStatus.COMPLETED_PROGRESS;
      Assert.False(parent.IsDone);
    }
  }
}
