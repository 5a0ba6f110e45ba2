// Stand-in for the Facebook SDK for Unity: FBResult, the answer passed to a FacebookDelegate.
// Error is null on success.
public class FBResult
{
  readonly string text;
  readonly string error;

  public FBResult (string text, string error = null)
  {
    this.text = text;
    this.error = error;
  }

  public string Text { get { return text; } }

  public string Error { get { return error; } }
}
