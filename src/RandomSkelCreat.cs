/*
 * Spawns skeletons at this object's position while an object named "Lich" exists and at most eight
 * "Enemy"-tagged objects remain. A coroutine polls every refreshRate seconds and cuts the timer by
 * 10 on each poll. When the timer turns negative, it spawns one skeleton and rerolls the timer
 * between m_timer_Min and m_timer_Max.
 */
using UnityEngine;
using System.Collections;

public class RandomSkelCreat : MonoBehaviour {

    public GameObject m_Skeleton;
    public int m_allEnemys;
    public GameObject m_Lich;
    public float m_timer_Min;
    public float m_timer_Max;
    private float m_timer;

    private float refreshRate = 1;
    
    void Start () {

        m_timer = Random.Range(10, 60);
        StartCoroutine(EnemyCount());
    }	
	
    void SkeletonCreate()
    {        
        Instantiate(m_Skeleton, transform.position, transform.rotation);
    }

    IEnumerator EnemyCount()
    {
        while (true)
        {
            GameObject[] allSkeletons = GameObject.FindGameObjectsWithTag("Enemy");
            m_allEnemys = allSkeletons.Length;        

            if (GameObject.Find("Lich") != null && m_allEnemys <= 8)
            {
                if (m_timer >= 0)
                {
                    // For example, a timer of 25 drops to 15, then 5, then -5, so the spawn
                    // happens on the third poll.
                    m_timer = m_timer - 10;
                }
                if (m_timer < 0)
                {
                    SkeletonCreate();
                    m_timer = Random.Range(m_timer_Min, m_timer_Max);
                }
            }
            yield return new WaitForSeconds(refreshRate);
        }


    }
    
}
