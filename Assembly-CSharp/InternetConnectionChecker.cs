/*
 * Reports network reachability by pinging a fixed address, counting as connected only once that
 * ping has finished with a positive round-trip time. All state is static, so any code can call
 * IsConnected, while this component's Update starts new pings on a long interval, or on a short
 * one for two quick tries after start or a level load. ForceRecheck starts nothing until Awake or
 * Start has created the first ping.
 */
using UnityEngine;

public class InternetConnectionChecker : MonoBehaviour
{
    private static float m_recheckTimer = 30.0f;
    private static float m_shortRecheckTimer = 1.0f;
    private static string m_ip = "8.8.8.8";

    private static Ping m_ping = null;
    private static int m_shorterReconnectTry = 0;
    private static float m_timeFromLastCheck = 0.0f;




    /// <summary>
    /// A ping still in flight counts as disconnected, so right after each recheck this returns
    /// false until the reply arrives; a non-positive time covers a finished ping with no reply.
    /// </summary>
    public static bool IsConnected()
    {
        if(m_ping != null)
        {
            if(m_ping.isDone == true)
            {
                if(m_ping.time <= 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    public static void ForceRecheck()
    {
        if(m_ping != null)
        {
            Debug.Log("Connection ping test started");
            m_ping = new Ping(m_ip);
        }
    }

    
    public static void CheckForConnectionInShorterTimePeriod()
    {
        m_shorterReconnectTry = 2;
    }


    void Awake () 
    {
        Debug.Log("Connection ping test started");
        m_ping = new Ping(m_ip);
    }
	
    void Start ()
    {
        m_ping = new Ping(m_ip);
        Debug.Log("Connection ping test started");

        // Surviving scene loads lets OnLevelWasLoaded queue quick rechecks for each new level.
        DontDestroyOnLoad(this);

        CheckForConnectionInShorterTimePeriod();
    }


    void Update ()
    {
        // The long interval applies only once the quick tries are used up.
        if(m_timeFromLastCheck >= m_recheckTimer && m_shorterReconnectTry <= 0)
        {
            m_timeFromLastCheck = 0.0f;
            ForceRecheck();
        }
        if(m_timeFromLastCheck >= m_shortRecheckTimer && m_shorterReconnectTry > 0)
        {
            if(m_shorterReconnectTry == 2)
            {
                // The second quick recheck comes one short interval after this one.
                m_timeFromLastCheck = 0.0f;
            }
            else if(m_shorterReconnectTry == 1)
            {
                // Trace: tries 2 resets the timer to 0 and pings; after one more second, tries 1
                // sets it to 1.0 and pings, so the next long check comes about 29 seconds later.
                m_timeFromLastCheck = 1.0f;
            }
            else
            {
                m_timeFromLastCheck = 0.0f;
            }
            
            m_shorterReconnectTry -= 1;
            ForceRecheck();
        }
        
        // The timer advances by the game scene's animation delta rather than Unity's own frame
        // time.
        m_timeFromLastCheck += Globals.GameScene.m_deltaTimeAnimation;
    }


    void OnLevelWasLoaded()
    {
        CheckForConnectionInShorterTimePeriod();
    }
}
