/*
 * Marks that the prescene ran, then on its first frame loads the level named in Globals, if one is
 * set.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    private bool m_firstRun = true;


    void Awake()
    {
        Globals.m_wasPresceneLoaded = true;
    }


    void Update()
    {
        if(m_firstRun)
        {
            m_firstRun = false;

            if(Globals.m_levelToLoadWhenPresceneRuns.Length > 0)
            {
                Application.LoadLevel(Globals.m_levelToLoadWhenPresceneRuns);
            }
        }
    }
}
