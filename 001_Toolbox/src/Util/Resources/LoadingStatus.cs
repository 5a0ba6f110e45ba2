using System.Collections.Generic;

namespace Toolbox.Util.Resources
{
  /// <summary>
  /// Progress of a load and of the loads attached to it as children. A status is done only when
  /// its own progress and that of every child have reached COMPLETED_PROGRESS.
  /// </summary>
  public class LoadingStatus
  {
    public const float COMPLETED_PROGRESS = 1f;

    private readonly string name;
    private readonly List<LoadingStatus> children = new List<LoadingStatus>();
    private float progress;

    public LoadingStatus (string name, LoadingStatus parent = null)
    {
      this.name = name;
      if (parent != null)
      {
        parent.SetChildLoadingStatus(this);
      }
    }

    /// <summary>
    /// A status that starts out completed and only tracks the children added to it.
    /// </summary>
    public static LoadingStatus COMPLETED_LOADING_STATUS (string name)
    {
      return new LoadingStatus(name) { Progress = COMPLETED_PROGRESS };
    }

    /// <summary>
    /// The mean of the own progress and the children's; it equals COMPLETED_PROGRESS exactly only
    /// when all of them do.
    /// </summary>
    public float Progress
    {
      get
      {
        float sum = progress;
        foreach (LoadingStatus child in children)
        {
          sum += child.Progress;
        }
        return sum / (children.Count + 1);
      }
      set { progress = value; }
    }

    public bool IsDone
    {
      get { return Progress == COMPLETED_PROGRESS; }
    }

    /// <summary>
    /// Attaches a child (a null child is ignored) and returns this status, for chaining.
    /// </summary>
    public LoadingStatus SetChildLoadingStatus (LoadingStatus child)
    {
      if (child != null)
      {
        children.Add(child);
      }
      return this;
    }

    public override string ToString ()
    {
      return name + " (" + Progress + ")";
    }
  }
}
