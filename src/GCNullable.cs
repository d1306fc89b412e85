/*
 * Lets a GCNullable reference be tested as a condition: true when non-null.
 */
using UnityEngine;

public class GCNullable
{
  public GCNullable(){ }
  
  public static implicit operator bool(GCNullable o) {
    return o != null;
  }
}
