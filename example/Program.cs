// Does the engine's part: builds the scene, runs the clock and sends the trigger messages.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Starts from an empty scene, so objects, invokes and coroutines from an earlier build are
    /// gone. The zone stays inactive until every field is set, because SetActive(true) on an
    /// inactive object is what sends OnEnable.
    /// </summary>
    public static Destination BuildScene(int distance)
    {
        GameObject.NewScene();
        var car = new GameObject("Car") { tag = "Player" };
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCCCarControllerV2>();
        car.AddComponent<Collider>();
        // Inactive, so Find and FindGameObjectWithTag skip it until something activates it.
        var passenger = new GameObject("Passenger") { tag = "Passenger", activeSelf = false };
        passenger.AddComponent<Animation>();
        passenger.AddComponent<NavMeshAgent>();
        passenger.transform.parent = car.transform;
        new GameObject("Pick-ups") { tag = "PassengerPickUps" };
        new GameObject("CFXM2_PickupStar").AddComponent<ParticleSystem>();
        var point = new GameObject("Drop point").AddComponent<bl_MiniMapItem>().transform;
        // The drop point sits distance units along x, e.g. 30 puts it at (30, 0, 0).
        point.position = new Vector3(distance, 0, 0);

        var zone = new GameObject("Drop zone") { activeSelf = false };
        var drop = zone.AddComponent<Destination>();
        drop.destination = point;
        // Starts inactive; Deliver keeps sending stays until this object is inactive again.
        drop.slider = Add<Slider>("Slider", false);
        drop.distanceText = Add<Text>("Distance");
        drop.timer = Add<Text>("Timer");
        drop.lostPassenger = Add<Text>("Lost");
        drop.lostPassenger.text = "0";
        drop.YouWastedMyTime = Add<Image>("You wasted my time", false);
        drop.Thankyou = Add<Image>("Thank you", false);
        drop.FailedToDrop = Add<Image>("Failed to drop", false);
        drop.PassengerLostAudio = Add<AudioSource>("Lost sound").gameObject;
        drop.Stars = Add<AudioSource>("Stars sound").gameObject;
        zone.SetActive(true);
        return drop;
    }

    static T Add<T>(string name, bool active = true) where T : Component, new() =>
        new GameObject(name) { activeSelf = active }.AddComponent<T>();

    // The car drives in and stays, a physics step at a time.
    public static void Deliver(Destination drop)
    {
        // Time is never stepped inside the loop, so every stay happens at one Time.time and no
        // invoke or coroutine runs between them. The loop ends only once a message handler
        // deactivates the slider.
        var car = drop.Car.GetComponent<Collider>();
        car.transform.position = drop.destination.position;
        drop.gameObject.SendMessage("OnTriggerEnter", car);
        while (drop.slider.gameObject.activeSelf)
        {
            drop.gameObject.SendMessage("OnTriggerStay", car);
        }
    }

    public static void Main(string[] args)
    {
        var drop = BuildScene(int.Parse(args[0]));
        // Second 0 always runs, with a zero step that fires what is already due. Later passes add
        // one second each and stop once nothing is queued; a repeating invoke that is never
        // cancelled keeps it going.
        for (int second = 0; second == 0 || Time.pending.Count > 0; second++)
        {
            Time.Step(second == 0 ? 0 : 1);
            // The word deliver anywhere in the arguments makes the car arrive right after the step
            // to 3 s.
            if (second == 3 && args.Contains("deliver"))
            {
                Deliver(drop);
            }
            Console.WriteLine($"{second} s: {drop.distanceText.text}, timer {drop.timer.text}");
        }
        Console.WriteLine($"lost: {drop.lostPassenger.text}, passenger: {drop.Passenger.GetComponent<Animation>().clip}, " +
            $"marker: {drop.destination.GetComponent<bl_MiniMapItem>().shown}, ads: {ConsoliAds.Instance.adsShown}");
    }
}
