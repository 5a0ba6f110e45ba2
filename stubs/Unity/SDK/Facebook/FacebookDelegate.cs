// Stand-in for the Facebook SDK for Unity: the FacebookDelegate callback type.
public delegate void FacebookDelegate (FBResult result);
