/*
 * Runs a timed passenger drop-off at this trigger. On enable it finds the car tagged Player, takes
 * the car's last child as the passenger, shows the destination on the minimap and starts a
 * one-second tick that shows the distance and counts down a limit set from the first reading.
 * Staying inside the trigger fills a slider; once it is full, the ticks stop, the passenger walks
 * to the destination and this object turns itself off. If the countdown drops below zero first,
 * the lost count goes up, the passenger walks off, and an ad may be shown.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Destination : MonoBehaviour
{
    public GameObject Passenger, Car;
    public Transform destination;
    public Slider slider;

    int DistanceToDestination;
    
    public Text distanceText, timer;
    int time;
    public Text lostPassenger;

    public Image YouWastedMyTime, Thankyou , FailedToDrop;
    public GameObject PassengerLostAudio, Stars;

    /// <summary>
    /// True until the first tick has turned the distance into a time limit.
    /// </summary>
    bool timeNotSet = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnEnable()
    {
        // Clears any tick left from an earlier activation, so two repeating ticks never count down
        // at once.
        CancelInvoke();
        Car= GameObject.FindGameObjectWithTag("Player");

        GetPassengerAndDestination();
    }
    /// <summary>
    /// Needs Car to be set already, as OnEnable does just before this call.
    /// </summary>
    void GetPassengerAndDestination()
    {
        // Resetting timeNotSet makes the first tick set the time limit from the distance at that
        // moment.
        time = 0; timeNotSet = true;
        //Get Passenger from Player
        Passenger = Car.transform.GetChild(Car.transform.childCount - 1).gameObject;
        //show Minimap Destination
        destination.GetComponent<bl_MiniMapItem>().ShowItem();
        TrackDestinationDistance();
    }

    private void Update()
    {
    }

    void OnTriggerEnter(Collider C)
    {
        if (C.tag == "Player")
        {
            slider.gameObject.SetActive(true);
            slider.value = 0; 
        }
    }
    void OnTriggerStay(Collider C)
    {
        if (C.tag == "Player" && slider.value < 1)
        {
            // Each stay callback adds 0.01, so from 0 it takes about 100 callbacks to fill.
            slider.value += 0.01f;
        }
         if (C.tag == "Player" && slider.value == 1)
        {
            //passenger walking
                Passenger.SetActive(true);
                Passenger.transform.LookAt(Car.transform);
                slider.gameObject.SetActive(false);
                // Stops the countdown so LosePassenger cannot start after a successful drop.
                CancelInvoke();
                StartCoroutine(waitForThankyou());
                    
        }
    }
    IEnumerator waitForThankyou()
    {
        //disable car controller & Thanks
        Car.GetComponent<RCCCarControllerV2>().enabled = false;
        Thankyou.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        Stars.GetComponent<AudioSource>().Play();
        GameObject.Find("CFXM2_PickupStar").transform.position = transform.position + new Vector3(0,1.5f,0);
        GameObject.Find("CFXM2_PickupStar").GetComponent<ParticleSystem>().Play();
        Thankyou.gameObject.SetActive(false);

        Passenger.GetComponent<Animation>().Play("walk");
        Passenger.GetComponent<NavMeshAgent>().SetDestination(destination.transform.position);

        // Turning the object off ends this drop-off. A later enable runs OnEnable again for the
        // next passenger.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Int Random.Range leaves out its upper bound. A distance of 75 gives 40 to 49 seconds, and 95
    /// gives 60.
    /// </summary>
    void setTime(int Distance)
    {
        if (Distance < 50)
        {
            time = 20;
        }
        else if (Distance >= 50 && Distance < 70)
        {
            time = UnityEngine.Random.Range(30,40);
        }
        else if (Distance >= 70 && Distance < 80)
        {
            time = UnityEngine.Random.Range(40, 50);
        }
        else if (Distance >= 80 && Distance < 90)
        {
            time = UnityEngine.Random.Range(55, 60);
        }
        else if (Distance >= 90)
        {
            time = 60;
        }
    }
    public void TrackDestinationDistance()
    {
        InvokeRepeating("CountDistanceToDestination", 0, 1);
        
    }
    void CountDistanceToDestination()
    {
        // Truncates to whole metres. A distance of 69.9 becomes 69, which puts it in the 50 to 69
        // band.
        DistanceToDestination = (int)Vector3.Distance(Car.transform.position, destination.transform.position);
        distanceText.text = DistanceToDestination+"m";
        if (timeNotSet == true)
        {
            setTime(DistanceToDestination);
            timeNotSet = false;
        }

        // The first tick also counts down, so a 20 second limit shows 19s first and goes below
        // zero on the tick 20 seconds after the start.
        time -= 1;
            
        timer.text = "" + time + "s";
        

        if (time < 0)
        {
            CancelInvoke("CountDistanceToDestination");
            StartCoroutine(LosePassenger());
        }
    }
    IEnumerator LosePassenger()
    {
        //Fixed when time=0s while car speed is 0 than no text update 
        timer.text = "0";

        PassengerLostAudio.GetComponent<AudioSource>().Play();
        // The text must hold an integer, or Int32.Parse throws.
        lostPassenger.text = (Int32.Parse(lostPassenger.text) + 1) + "";
        Passenger.SetActive(true);
        YouWastedMyTime.gameObject.SetActive(true);
        // Holds the car still while the messages show; it is released after the second wait.
        Car.transform.GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(2);
        YouWastedMyTime.gameObject.SetActive(false);

        Passenger.GetComponent<Animation>().Play("walk");
        Passenger.GetComponent<NavMeshAgent>().SetDestination(destination.transform.position);

        FailedToDrop.gameObject.SetActive(true);
        slider.gameObject.SetActive(false);
        //HideDestination minimap item
        destination.gameObject.GetComponent<bl_MiniMapItem>().HideItem();
        yield return new WaitForSeconds(1.5f);
        Car.transform.GetComponent<Rigidbody>().isKinematic= false;

        FailedToDrop.gameObject.SetActive(false);

        // The passenger is detached and the pickups and destination are hidden only if the car's
        // last child is still tagged Passenger.
        if(Car.transform.GetChild(Car.transform.childCount - 1).tag == "Passenger")
        {
            Car.transform.GetChild(Car.transform.childCount - 1).parent = null;
            Passenger.transform.parent = null;
            Passenger.SetActive(false);
            GameObject.FindGameObjectWithTag("PassengerPickUps").SetActive(false);
            destination.gameObject.SetActive(false);
        }

        // An ad is shown only while RemoveAds is 0.
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowAd(4);
        }
    }

    void OnTriggerExit(Collider C)
    {
        // Hides the slider when leaving only while the passenger is still tagged Passenger.
        if (C.tag == "Player" && Passenger.tag== "Passenger")
        {
           
            slider.gameObject.SetActive(false);
        }
    }

}
