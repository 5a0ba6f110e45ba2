using System.Collections.Generic;
using Toolbox.Util.Resources;
using UnityEngine;
using Xunit;

namespace Mech.Tests.UI
{
  public class StreamAndLoadingStatusTests
  {
    [Fact]
    public void XmlInStreamWalksElementsAndKeepsDefaultsForMissingAttributes ()
    {
      XMLInStream stream = new XMLInStream("<root><items><item id='3' rate='1.5' on='true'>7</item><item>8</item></items>"
        + "<phrase key='A'>Hi {0}<Transform><Position>1, 2, 3</Position></Transform></phrase></root>");
      Assert.True(stream.Has("items"));
      Assert.False(stream.Has("nothing"));

      List<int> ids = new List<int>();
      List<int> contents = new List<int>();
      stream.Start("items").List("item", item =>
      {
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

      string key, phrase, missing;
      Vector3 position = Vector3.zero;
      Vector3 scale = Vector3.one;
      stream.Start("phrase").Attribute("key", out key).Attribute("none", out missing).Content(out phrase)
        .Start("Transform").Content("Position", ref position).Content("Scale", ref scale).End().End();
      Assert.Equal("A", key);
      Assert.Null(missing);
      Assert.Equal("Hi {0}", phrase);
      Assert.Equal(new Vector3(1, 2, 3), position);
      Assert.Equal(Vector3.one, scale);
    }

    [Fact]
    public void JsonStreamsReadConfigEntriesAndWriteValues ()
    {
      JSONInStream input = new JSONInStream("{\"config\":[{\"key\":\"A\",\"value\":5},{\"key\":\"B\",\"value\":\"x\"},{\"key\":\"C\",\"value\":[1,2]}]}");
      List<string> read = new List<string>();
      input.List("config", (int index, JSONInStream element) =>
      {
        string key;
        element.Start(0).Content("key", out key);
        if (key == "A")
        {
          int value;
          element.Content("value", out value);
          read.Add(key + value);
        }
        else if (key == "B")
        {
          string value;
          element.Content("value", out value);
          read.Add(key + value);
        }
        else
        {
          element.List("value", (int i, JSONInStream item) =>
          {
            int value;
            item.Content(out value);
            read.Add(key + value);
          });
        }
      });
      Assert.Equal(new[] { "A5", "Bx", "C1", "C2" }, read);

      JSONOutStream output = new JSONOutStream();
      output.Content("value", 3f);
      Assert.Equal("{\"value\":3}", output.Serialize());
    }

    [Fact]
    public void LoadingStatusIsDoneWhenItAndAllItsChildrenAre ()
    {
      LoadingStatus parent = LoadingStatus.COMPLETED_LOADING_STATUS("parent");
      Assert.True(parent.IsDone);

      LoadingStatus child = new LoadingStatus("child") { Progress = 0.95f };
      Assert.Same(parent, parent.SetChildLoadingStatus(child).SetChildLoadingStatus(null));
      Assert.False(parent.IsDone);
      Assert.True(parent.Progress < LoadingStatus.COMPLETED_PROGRESS);

      new LoadingStatus("grandchild", child);
      child.Progress = LoadingStatus.COMPLETED_PROGRESS;
      Assert.False(parent.IsDone);
    }
  }
}
