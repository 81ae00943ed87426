/*
 * Returns a random integer with both bounds included; integer Random.Range excludes its upper
 * bound, hence max + 1.
 */
using UnityEngine;

public class TGUnityUtilities : MonoBehaviour {

  public static int RandomNumber(int min, int max)
  {
    int rand = min;
    while (true)
    {
      rand = Random.Range(min, max + 1);
      if (rand <= max)
        break;
    }
    return rand;
  }
}
