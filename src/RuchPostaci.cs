using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each physics step it drives the countdown, the run to the right, the jump, releasing cubes,
/// spectrum bars and the trail; it also handles scoring, obstacles and death.
/// </summary>
public class RuchPostaci : MonoBehaviour {

    public bool isAlive = true;

    public float PrędkośćGry;
    public int Wynik;
    public int Licznik;
    public float PrędkośćPostaciX;//deklaracja zmiennej po to by prędkosc mozna bylo ustawic
    public float SilaSkoku;
    public float PrędkośćPostaciY;
    public float PredkoscObracaniaPostaci;
    public Text TekstKońcaGry;
    public Text TekstBierzącyWynik;
    public GameObject explosion;
    public float timer;
    public GameObject UstawieniaGraczaObiekt;
    public GameObject[] CzerwoneKostki;
    public GameObject[] NiebieskieKostki;
    public GameObject[] CzarneKostki;
    public GameObject[] WszystkieKostki;
    public GameObject CzK;
    public GameObject CzrK;
    public GameObject BK;
    double posytionx;

    public float nogametime = 5.0f;

    Vector3 WektorRuchuPostaci;
    Rigidbody rbPostaci;//this rb will consider rigidbody component attached to character
    private float DlugoscIntra;

    public GameObject Przeszkoda1;
    public GameObject Przeszkoda2;
    public GameObject Przeszkoda3;
    public GameObject Przeszkoda4;
    public GameObject Przeszkoda5;
    public GameObject Przeszkoda6;
    public GameObject Przeszkoda7;
    public GameObject Przeszkoda8;
    public GameObject Przeszkoda9;
    public GameObject Przeszkoda10;
    public GameObject Przeszkoda11;
    public GameObject Przeszkoda12;
    public GameObject Przeszkoda13;
    public GameObject Przeszkoda14;
    public GameObject Przeszkoda15;

    private float timer_start;

    private bool Czy3;
    private bool Czy2;
    private bool Czy1;
    private bool Czy0;
    private bool Czys;

    List<GameObject> ListaPrzeszkód = new List<GameObject>();

    //audio spectrum
    AudioSource source;
    /// <summary>
    /// GetSpectrumData needs a power-of-two length from 64 to 8192; cubes is sized to these 128
    /// bins.
    /// </summary>
    private float[] spectrum = new float[128];
    public float scaleFactor = 1000000;
    private GameObject[] cubes;
    public float SpectrumRefreshTime;
    private float lastUpdate;

    public bool redup;
    public bool blueup;
    double lastredcube;

    float[] pox = new float[50];
    float[] poy = new float[50];

    



    // Use this for initialization
    void Start()
    {

        posytionx = transform.position.x;
        
        // PrędkośćGry is the global time scale, so it speeds physics, the countdown and all
        // timers; it is reapplied every step.
        Time.timeScale = PrędkośćGry;
        Wynik = 0;
        Licznik = 0;
        ListaPrzeszkód.Add(Przeszkoda1);
        ListaPrzeszkód.Add(Przeszkoda2);
        ListaPrzeszkód.Add(Przeszkoda3);
        ListaPrzeszkód.Add(Przeszkoda4);
        ListaPrzeszkód.Add(Przeszkoda5);
        ListaPrzeszkód.Add(Przeszkoda6);
        ListaPrzeszkód.Add(Przeszkoda7);
        ListaPrzeszkód.Add(Przeszkoda8);
        ListaPrzeszkód.Add(Przeszkoda9);
        ListaPrzeszkód.Add(Przeszkoda10);
        ListaPrzeszkód.Add(Przeszkoda11);
        ListaPrzeszkód.Add(Przeszkoda12);
        ListaPrzeszkód.Add(Przeszkoda13);
        ListaPrzeszkód.Add(Przeszkoda14);
        ListaPrzeszkód.Add(Przeszkoda15);

        WektorRuchuPostaci = new Vector3(PrędkośćPostaciX, 0, 0);//do wektora ruchu przypisuje
        rbPostaci = GetComponent<Rigidbody>(); //this is to consider the rigidbody component of my character to allow rigidbody to rotate
        rbPostaci.freezeRotation = true;//needed for the character to rotate without applying physics on it
        // Countdown in game seconds: 6 to 5 shows "3", then "2" and "1", "START" from 3 to 1, and
        // the text clears at 1.
        timer_start =  6;

        Czy3 = false;
        Czy2 = false;
        Czy1 = false;
        Czy0 = false;
        Czys = false;

        GameObject Ustawienia = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        UstawieniaGraczaSkrypt UstawieniaGracza = Ustawienia.GetComponent<UstawieniaGraczaSkrypt>();



        source = GetComponent<AudioSource>();
        source.clip = UstawieniaGracza.muzyka;
        // Here the source is read only for the spectrum bars, and it plays the chosen clip almost
        // silently.
        source.volume = 0.001f;
        source.Play();
        cubes = new GameObject[spectrum.Length];


        createDisplayObjects();//here it creates the cubes of the spectrum display
        //Here we are checking the name of the material currently attched with MeshRenderer
        Debug.Log(GetComponent<MeshRenderer>().material.name);
        // Reading material makes a copy named with " (Instance)", so the comparison must include
        // it; other skins get zero trail points.
        if (GetComponent<MeshRenderer>().material.name == "Rainbow (Instance)")
        {
            //While changing the material we also need to check the material name. If the material name matches then only our cubes can have differnet colors but not at that time 
            // we can also change the count of Linerenderer count here
            GetComponent<LineRenderer>().positionCount = 20;
            // Buffers must match positionCount, since the trail loop sets one point per entry; all
            // start at the ball.
            pox = new float[GetComponent<LineRenderer>().positionCount];
            poy = new float[GetComponent<LineRenderer>().positionCount];
            for (int i = 0; i < pox.Length; i++)
            {
                pox[i] = transform.position.x;
                poy[i] = transform.position.y;
            }
        }
        else
        {
            GetComponent<LineRenderer>().positionCount = 0;
        }
    }

    void createDisplayObjects()
    {
        //Here 128 CUbes is created
        for (int i = 0; i < cubes.Length; i++)
        {
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);//create a cube
            go.transform.position = new Vector3(i, 100, 0);//possition it in X,Y and Z doorinates
            cubes[i] = go;//Assign unique Cube to CUbes game object array
        }
    }
    private void FixedUpdate()
    {
        Time.timeScale = PrędkośćGry;
        // In FixedUpdate deltaTime is the fixed step in game time; at PrędkośćGry 2, the 5 game
        // seconds until the clear take 2.5 real seconds.
        timer_start -= Time.deltaTime;

        // The flags keep each text from being set again on every step of its window.
        if (timer_start <= 6 && timer_start > 5 && !Czy3)
        {
            Debug.Log("3");
            TekstKońcaGry.text = "3";
            Czy3 = true;
        }
        else if(timer_start <= 5 && timer_start > 4 && !Czy2)
        {
            Debug.Log("2");
            TekstKońcaGry.text = "2";
            Czy2=true;
        }
        else if (timer_start <= 4 && timer_start > 3 && !Czy1)
        {
            Debug.Log("1");
            TekstKońcaGry.text = "1";
            Czy1=true;
        }
        else if (timer_start <= 3 && timer_start > 1 && !Czy0)
        {
            Debug.Log("START");
            TekstKońcaGry.text = "START";
            Czy0 = true;
        }
        else if(timer_start <=1 && !Czys)
        {
            TekstKońcaGry.text = string.Empty;
            Czys = true;
        }

        transform.position = transform.position + WektorRuchuPostaci * Time.deltaTime;//Co klatkę zwiększa poziom postaci o wektor ruchu
        if (Input.GetKey(KeyCode.UpArrow))//UpArrow =skok nie hop
        {
            // The ball jumps only at exactly zero vertical speed, and holding the key jumps again
            // on landing.
            if (rbPostaci.velocity.y == 0) //jeżeli prędkość w pionie wynosi 0 to możliwy skok
            {
                rbPostaci.velocity = new Vector3(0, SilaSkoku, 0);//wyznaczenie prędkości skoku za pomocą wektora sily skoku
                timer = 0; //przycisk wciśnięty rozpoczyna odliczanie od 0
            }
        }
        // Physics keeps the vertical speed, while the horizontal speed is forced every step to the
        // movement vector's, which turns to −1 at death.
        Vector3 vel = rbPostaci.velocity;//przypisanie chwilowej prędkości w pionie do zmiennej skoku
        vel.x = WektorRuchuPostaci.x;//przypisanie chwilowej prędkości w poziomie 
        rbPostaci.velocity = vel;//przypisanie prędkości poziomej i pionowej do rigid body postaci
        PrędkośćPostaciY = rbPostaci.velocity.y;//przyisanie chwilowej prędkości pionowej w celu monitorowania wartosci
        if (rbPostaci.velocity.y != 0)
        {
            timer += Time.deltaTime;
        }

        // Cubes stay kinematic until the ball is more than 1 unit past them, then physics takes
        // over; tags are searched every step.
        CzerwoneKostki = GameObject.FindGameObjectsWithTag("CzerwonaKostkaTag");
        foreach (GameObject k in CzerwoneKostki)
        {
            if (transform.position.x-1 > k.transform.position.x)
            {
                Rigidbody rbCK = k.GetComponent<Rigidbody>();
                rbCK.isKinematic = false;
            }
        }
        NiebieskieKostki = GameObject.FindGameObjectsWithTag("NiebieskaKostkaTag");
        foreach (GameObject k in NiebieskieKostki)
        {
            if (transform.position.x-1 > k.transform.position.x)
            {
                Rigidbody rbNK = k.GetComponent<Rigidbody>();
                rbNK.isKinematic = false;
            }
        }
        CzarneKostki = GameObject.FindGameObjectsWithTag("CzarnaKostkaTag");
        foreach (GameObject k in CzarneKostki)
        {
            if (transform.position.x - 1 > k.transform.position.x)
            {
                Rigidbody rbCzaK = k.GetComponent<Rigidbody>();
                rbCzaK.isKinematic = false;
            }
        }

        // After death it waits nogametime game seconds; Destroy takes effect at frame end, so
        // LoadScene still runs.
        if(!isAlive)
        {
            nogametime -= Time.deltaTime;
            if (nogametime <= 0)
            {
                Object.Destroy(gameObject);
                SceneManager.LoadScene("menu");
             }
        }

        GameObject Postac = GameObject.FindGameObjectWithTag("Postac");

        // Bars refresh at most once per SpectrumRefreshTime of scaled time.
        if (Time.time - lastUpdate > SpectrumRefreshTime)
        {
            source.GetSpectrumData(spectrum, 0, FFTWindow.Rectangular);//here we read the spectrum with a rectangular window

            float Odległość = 10;

            // Only bins 10 to 67 are drawn, and the other cubes stay at y 100.
            for (int i = (int)Odległość; i < cubes.Length - 60; i++)
            {
                float scalevalue = 0;

                // Height is bin × scaleFactor / 5, capped at 30; for example 0.0001 × 1000000 / 5
                // = 20.
                if (spectrum[i] * scaleFactor / 5 > 30)
                {
                    scalevalue = 30;
                }
                else
                {
                    scalevalue = spectrum[i] * scaleFactor / 5;
                }
                //after that we need to scall ur cube with the height passed ON SCALE
                cubes[i].transform.localScale = new Vector3(1, scalevalue, 0.001f);
                // Red grows as height rises: 15 gives (1, 0.5, 0), 30 gives (2, 0, 0).
                cubes[i].GetComponent<Renderer>().material.color = new Color(scalevalue / 30 * 2, 1 - scalevalue / 30, 0);

                // The bars sit at z 9.9 with the same lead RuchKamery adds; bin 10, ball x 100,
                // PrędkośćGry 1, PrędkośćPostaciX 10 give x 75.
                cubes[i].transform.position = new Vector3(i + transform.position.x - 20 - Odległość - Postac.GetComponent<RuchPostaci>().PrędkośćGry * (Postac.GetComponent<RuchPostaci>().PrędkośćPostaciX/2), 0, 9.9f);
            }
            lastUpdate = Time.time;
        }

        // The trail is a moving window, with index 0 the oldest point and the last entry the
        // current position.
        if (GetComponent<MeshRenderer>().material.name == "Rainbow (Instance)")
        {
            pox[pox.Length - 1] = transform.position.x;//Here i try to increase the X the position of the row element which is located at the last
            for (int j = 0; j < pox.Length - 1; j++)
            {
                //then from the first element i am moving back each element and assigning this increased potion to all the elements
                pox[j] = pox[j + 1];
            }

            poy[poy.Length - 1] = transform.position.y;
            for (int j = 0; j < pox.Length - 1; j++)
            {
                poy[j] = poy[j + 1];
            }
            //By the end we have two intities with X and Y potions. we can pass these values in to positions of LineRenderer's points
            for (int i = 0; i < pox.Length; i++)
            {
                GetComponent<LineRenderer>().SetPosition(i, new Vector3(pox[i], poy[i], transform.position.z));
            }
        }
    }

    private void LateUpdate()
    {
        if (isAlive)
        {
            // Licznik counts 10-unit segments, at most one per frame; past segment 4 the score is
            // (Licznik − 4) × 100, so 6 gives 200.
            if (transform.position.x / 10 > Licznik)
            {
                if (Licznik > 4)
                {
                    Wynik = ((Licznik - 4) * 100);
                }
                TekstBierzącyWynik.text = "Wynik: " + Wynik.ToString();
                UstawieniaGraczaSkrypt Ustawienia = UstawieniaGraczaObiekt.GetComponent<UstawieniaGraczaSkrypt>();
                DlugoscIntra = Ustawienia.IntroKratki;
                // No obstacles spawn before IntroKratki − 20; after that, one spawns per segment,
                // 20 ahead at y 0.
                if (transform.position.x >= DlugoscIntra - 20)
                {
                    int i = Random.Range(0, 15);
                    Vector3 Przeszkoda = transform.position;
                    Przeszkoda.x += 20;
                    Przeszkoda.y = 0;
                    Instantiate(ListaPrzeszkód[i], Przeszkoda, Quaternion.identity);
                }
                Licznik++;
            }
        }
       
    }

    /// <summary>
    /// Any trigger kills the ball: it unfreezes rotation and drifts back, red and blue cubes are
    /// released, and black ones are frozen.
    /// </summary>
    void OnTriggerEnter(Collider other)//WAŻNE
    {

        //implementacja śmieri
        rbPostaci.freezeRotation = false;
        rbPostaci.velocity = new Vector3(-1, 0, 0);
        WektorRuchuPostaci = new Vector3(-1, 0, 0);
        transform.Rotate(new Vector3(0, 0, PredkoscObracaniaPostaci));
        

        CzerwoneKostki = GameObject.FindGameObjectsWithTag("CzerwonaKostkaTag");
        foreach (GameObject k in CzerwoneKostki)
        {
                Rigidbody rbCK = k.GetComponent<Rigidbody>();
                rbCK.isKinematic = false;
            
        }
        NiebieskieKostki = GameObject.FindGameObjectsWithTag("NiebieskaKostkaTag");
        foreach (GameObject k in NiebieskieKostki)
        {
                Rigidbody rbNK = k.GetComponent<Rigidbody>();
                rbNK.isKinematic = false;
        }
        CzarneKostki = GameObject.FindGameObjectsWithTag("CzarnaKostkaTag");
        foreach (GameObject k in CzarneKostki)
        {
                Rigidbody rbCzaK = k.GetComponent<Rigidbody>();
                rbCzaK.isKinematic = true;
        }
        
        // This local shadows the field, so this.explosion is the prefab; the spawn point is offset
        // 1 ahead and 0.1 down.
        Vector3 explosion = gameObject.transform.position;
        explosion.y -= 0.1f;
        explosion.x++;

        
        Instantiate(this.explosion,explosion, Quaternion.identity);
        TekstKońcaGry.text = "Koniec Gry";
        isAlive = false;

        GameObject Ustawienia = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        UstawieniaGraczaSkrypt UstawieniaGracza = Ustawienia.GetComponent<UstawieniaGraczaSkrypt>();
        UstawieniaGracza.time = 0;
    }
}
