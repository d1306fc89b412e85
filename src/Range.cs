/*
 * A serializable pair of floats marking a lower and an upper bound.
 */
using UnityEngine;

[System.Serializable]
public class Range {
  public float min;
  public float max;

  public Range(float min, float max) {
    this.min = min;
    this.max = max;
  }
}
