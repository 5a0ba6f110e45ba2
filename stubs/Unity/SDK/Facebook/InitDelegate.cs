// Stand-in for the Facebook SDK for Unity: the InitDelegate callback type.
public delegate void InitDelegate ();
