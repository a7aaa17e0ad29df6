/*
 * Each physics step, drives an enemy with a NavMeshAgent and an Animator. It chases the player at
 * 1 to under 3 units and attacks closer than 1. Beyond 3 units, after a random wait, it sneaks
 * toward one of three patrol points. Two timers are compared with RandomNumPoint to decide when
 * patrolling starts and when a new point is drawn. A coroutine started in Start hides CapsuleRed
 * after seven seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using Cinemachine;

public class Enemy : MonoBehaviour
{
    public GameObject SearchPlayer;
    public NavMeshAgent EnemyNawMesh;
    public GameObject CapsuleRed;
    public Animator anim;
    public float Distancia;
    public float DistanciaDoTocki;
    public AudioSource AudSource;
    public AudioClip[] VoiceEnemy;
    public float TimerStartWaitTime;
    public float TimerRandomPos;
    public int RandomNumPoint;
    public GameObject Pos1;
    public GameObject Pos2;
    public GameObject Pos3;
    public int RandomPos;
   
    public void Start()
    {
        // The int overload excludes the upper bound, giving 1, 2 or 3, so the first pick always
        // names a patrol point.
        RandomPos = Random.Range(1, 4);
        // Seconds to wait before patrolling starts, and later the re-pick interval, drawn from 5
        // to 29.
        RandomNumPoint = Random.Range(5, 30);
        anim = GetComponent<Animator>();
        EnemyNawMesh = GetComponent<NavMeshAgent>();
        
        StartCoroutine(HideCapsuleAfterDelay(7));
    }

    public void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so both timers count
        // physics seconds.
        TimerStartWaitTime += Time.deltaTime;
        TimerRandomPos += Time.deltaTime;

        // Requires an object tagged Player to exist. It is looked up again on every step.
        SearchPlayer = GameObject.FindGameObjectWithTag("Player");
        Distancia = Vector3.Distance(transform.position, SearchPlayer.transform.position);
        // Chase band is from 1 up to but not including 3. This branch also re-enables the agent
        // that the attack branch turns off.
        if (Distancia >= 1 && Distancia < 3)
        {

            GetComponent<NavMeshAgent>().enabled = true;
            GetComponent<NavMeshAgent>().speed = 2;
            anim.SetBool("Run", true);
            anim.SetBool("Udar", false);
            anim.SetBool("Idle", false);
            anim.SetBool("Sneaking", false);
            anim.SetBool("Walking", false);
            EnemyNawMesh.SetDestination(SearchPlayer.transform.position);
            // Facing is set straight at the player instead of being left to the agent's steering.
            EnemyNawMesh.transform.forward = SearchPlayer.transform.position - transform.position;
            transform.Rotate(0, 0, 0);
            
        }
        else if(TimerStartWaitTime >= RandomNumPoint && Distancia > 3)
        {
            GetComponent<NavMeshAgent>().speed = 0.5f;
            // TimerRandomPos is zeroed on every step spent walking toward a point. It only grows
            // once the enemy has arrived, so a new point is drawn after RandomNumPoint seconds of
            // standing there.
            if (TimerRandomPos >= RandomNumPoint)
            {
                // This range includes 0, which matches no branch below. The enemy then keeps its
                // previous destination and animation until another roll.
                RandomPos = Random.Range(0, 4);
                RandomNumPoint = Random.Range(5, 30);
            }
            
            if (RandomPos == 1)
            {
                EnemyNawMesh.SetDestination(Pos1.transform.position);
                DistanciaDoTocki = Vector3.Distance(transform.position, Pos1.transform.position);
                // Within 0.5 units the enemy counts as arrived and idles. At exactly 0.5, neither
                // block runs. The same logic repeats for Pos2 and Pos3.
                if (DistanciaDoTocki > 0.5f)
                {
                    EnemyNawMesh.transform.forward = Pos1.transform.position - transform.position;
                    EnemyNawMesh.transform.Rotate(0, 0, 0);
                    anim.SetBool("Sneaking", true);
                    anim.SetBool("Idle", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                    TimerRandomPos = 0;
                }
                if (DistanciaDoTocki < 0.5f)
                {
                    anim.SetBool("Idle", true);
                    anim.SetBool("Sneaking", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                }
            }

            if (RandomPos == 2)
            {
                EnemyNawMesh.SetDestination(Pos2.transform.position);
                DistanciaDoTocki = Vector3.Distance(transform.position, Pos2.transform.position);
                if (DistanciaDoTocki > 0.5f)
                {
                    EnemyNawMesh.transform.forward = Pos2.transform.position - transform.position;
                    EnemyNawMesh.transform.Rotate(0, 0, 0);
                    anim.SetBool("Sneaking", true);
                    anim.SetBool("Idle", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                    TimerRandomPos = 0;
                }
                if (DistanciaDoTocki < 0.5f)
                {
                    anim.SetBool("Idle", true);
                    anim.SetBool("Sneaking", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                }
            }

            if (RandomPos == 3)
            {
                EnemyNawMesh.SetDestination(Pos3.transform.position);
                DistanciaDoTocki = Vector3.Distance(transform.position, Pos3.transform.position);
                if (DistanciaDoTocki > 0.5f)
                {
                    EnemyNawMesh.transform.forward = Pos3.transform.position - transform.position;
                    EnemyNawMesh.transform.Rotate(0, 0, 0);
                    anim.SetBool("Sneaking", true);
                    anim.SetBool("Idle", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                    TimerRandomPos = 0;
                }
                if (DistanciaDoTocki < 0.5f)
                {
                    anim.SetBool("Idle", true);
                    anim.SetBool("Sneaking", false);
                    anim.SetBool("Run", false);
                    anim.SetBool("Walking", false);
                }
            }
        }
        // In attack range the agent is disabled, so the enemy stops in place until the player is 1
        // or more units away again.
        if (Distancia < 1)
        {
            GetComponent<NavMeshAgent>().enabled = false;
            anim.SetBool("Udar", true);
            anim.SetBool("Run", false);
            anim.SetBool("Walking", false);
            anim.SetBool("Sneaking", false);
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then deactivates CapsuleRed once.
    /// </summary>
    private System.Collections.IEnumerator HideCapsuleAfterDelay(float value)
    {
        yield return new WaitForSeconds(value);
        CapsuleRed.SetActive(false);
    }
}
