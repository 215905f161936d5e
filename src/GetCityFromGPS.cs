/*
 * Holds a latitude, a longitude and a result string as inspector fields, with no behavior of its
 * own.
 */
using UnityEngine;

public class GetCityFromGPS : MonoBehaviour {
  
     public float lat;
     public float lon;
    public string res;
}
