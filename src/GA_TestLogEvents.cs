/*
 * Keeps one shared instance, created on the first read of Instance, and offers start and end event
 * calls that each take an event string.
 */
using UnityEngine;

public class GA_TestLogEvents : MonoBehaviour
{
    private static GA_TestLogEvents instance = null;
    public static GA_TestLogEvents Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GA_TestLogEvents();
            }
            return instance;
        }
    }
    private GA_TestLogEvents()
    {
    }
    public void GameAnalyticeEventStart(string eventString)
    {
    }
    public void GameAnalyticeEventEnd(string eventString)
    {
    }
}
