/*
 * Exposes only a lazily created shared instance, built with new on the first read of Instance; the
 * class has no other members.
 */
using UnityEngine;

public class GangSortService : MonoBehaviour {

    private static GangSortService _instance;

    public static GangSortService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GangSortService();
            }

            return _instance;
        }
    }

}
