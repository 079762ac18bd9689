/*
 * Knocks back an object the player touches. The trigger plays a sound, adds Score to
 * GameControll's static level score and sets draganimal. Update then starts one 1.5-second
 * Wait_drag that pushes and tilts the body and spawns a particle effect.
 */
using UnityEngine;
using System.Collections;

public class RigidActive : MonoBehaviour {
    public  Rigidbody  rd;
    public Transform Point_1;
    public GameObject Particle_Generate;
    public bool draganimal;
    public int Score;
    public AudioClip Sound_Play;
    private AudioSource audio;
    private bool dragging;
	// Use this for initialization
	void Start () {
        rd = GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // dragging stops Update from starting another Wait_drag while one runs; both flags clear
        // after 1.5 seconds.
        if (draganimal && !dragging)
        {
            StartCoroutine(Wait_drag());
        }
	}
    IEnumerator Wait_drag()
    {
        draganimal = true;
        dragging = true;
        rd.AddForce(1, 1, 0, ForceMode.Impulse);
        transform.Rotate(30, 0, 40);
        Instantiate(Particle_Generate, Point_1.position, Point_1.rotation);
        yield return new WaitForSeconds(1.5f);
        draganimal = false;
        dragging = false;
        
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            AudioSource.PlayClipAtPoint(Sound_Play, transform.position);
            GameControll.LevelScoreOnCollision += Score;
            draganimal = true;
            // Kinematic bodies ignore forces, so this lets the impulse in Wait_drag move the
            // object.
            transform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
