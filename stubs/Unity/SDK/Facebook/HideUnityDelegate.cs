// Stand-in for the Facebook SDK for Unity: the HideUnityDelegate callback type.
public delegate void HideUnityDelegate (bool isUnityShown);
