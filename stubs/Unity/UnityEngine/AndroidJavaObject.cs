// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject): there is no Java VM here, so calls do
// nothing and reads give default values (as off Android).
using System;

namespace UnityEngine
{
  public class AndroidJavaObject : IDisposable
  {
    public AndroidJavaObject (string className, params object[] args)
    {
    }

    public void CallStatic (string methodName, params object[] args) { }
    public FieldType GetStatic<FieldType> (string fieldName) { return default (FieldType); }

    public void Dispose ()
    {
    }
  }
}
