/*
 * Holds only a lazily created singleton instance and has no other members.
 */
using UnityEngine;

public class EatService
{
    
    
    private static EatService _instance;
    public static EatService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EatService();
            }
            return _instance;
        }
    }
}
