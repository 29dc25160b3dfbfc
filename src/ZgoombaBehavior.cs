/*
 * Drives the player's battery-powered vehicle and its on-screen display. Each frame, axis input
 * pushes and turns the rigidbody and drains the battery. When the battery reaches exactly zero,
 * the score is saved to PlayerPrefs and the Score scene loads. Collisions play a hit sound and
 * blast nearby rigidbodies apart.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ZgoombaBehavior : MonoBehaviour
{
    public static ZgoombaBehavior instance = null;

    private Rigidbody Rig;
    public float fSpeed = 2.5f;
    public float fRotate = 90.0f;

    public float battery = 1000;

    public List<GameObject> Hiddens;
    public List<GameObject> Founds;

    public TextMeshProUGUI txtScore;
    public TextMeshProUGUI txtDiscovered;
    public TextMeshProUGUI txtTime;
    public Image imgBattery;

    // Score
    public int score = 0;
    public float fImpact = 0;

    // Hiddens amount
    public int iHiddens = 0;


    // Sounds
    public AudioSource sfxHit;
    


    private void Awake()
    {
        // Keeps the first instance as the static singleton; any later one destroys only this
        // component, not its GameObject.
        if (instance == null) instance = this;
        else Destroy(this);

        fSpeed = 20;

        Rig = gameObject.GetComponent<Rigidbody>();

        Founds = new List<GameObject>();

        iHiddens = Hiddens.Count;

    }

    public void Start()
    {
        iHiddens = Hiddens.Count;
    }
    void Update()
    {
        // A drain that overshoots below zero is clamped to zero on one frame, and the save and
        // scene change happen on the next frame.
        if (battery > 0)
        {
            float vertical = Input.GetAxis("Vertical");
            float horizontal = Input.GetAxis("Horizontal");

            Rig.AddRelativeForce(Vector3.forward * vertical * fSpeed);
            Rig.AddRelativeTorque(Vector3.up * fRotate * horizontal);

            // The drain is 0.1 per unit of combined axis magnitude per frame. Full input on both
            // axes costs 0.2 a frame, so a full 1000 lasts 5000 such frames.
            battery -= (Mathf.Abs(horizontal) + Mathf.Abs(vertical)) * 0.1f;
        }
        else if (battery < 0) battery = 0;
        else
        {
            PlayerPrefs.SetString("Score", score.ToString());
            SceneManager.LoadScene("Score");
        }
        imgBattery.fillAmount = (battery)/1000f;
        // This is the found share as a whole percent: 3 of 8 found gives 37.5, which is cut at the
        // dot to "37%".
        string discovered = ((Founds.Count / (iHiddens * 1.0f)) * 100).ToString(CultureInfo.InvariantCulture).Split('.')[0] + "%";

        string time = Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture).Split('.')[0] + "\"";

        txtDiscovered.text = discovered;
        txtTime.text = time;
        score = (int)(Founds.Count/(iHiddens*1.0f) + fImpact*2);
        txtScore.text = score.ToString();



    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag.CompareTo("Explodable") == 0)
        {
            sfxHit.Play();
            collision.gameObject.GetComponent<Rigidbody>().AddExplosionForce(collision.impulse.magnitude * 50, collision.contacts[0].point, 50);
        }
        else
        {
            BlockBehavior block = collision.gameObject.GetComponent<BlockBehavior>();
            if (block != null)
                foreach (Rigidbody R in block.Rigs)
                    R.AddExplosionForce(collision.impulse.magnitude * 100, collision.contacts[0].point, 75);
        }
        if (collision.gameObject.name.CompareTo("Floor") != 0) sfxHit.Play();

    }
}
