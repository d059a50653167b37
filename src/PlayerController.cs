/*
 * Drives an endless runner: the player moves forward every physics step, switches among five lanes
 * with the a and d keys, and its triggers spawn track, score points and kill it as it crosses
 * tiles and obstacles. Tiles are laid 200 units apart along x through posX. Each tile entered
 * spawns one more tile and two obstacles ahead, and each tile left behind is destroyed. Death and
 * pause both stop time through Time.timeScale: Update reads the keys, OnGUI shows the screens and
 * FixedUpdate hides the pause menu again. Speed boosts raise both movement and animation speed up
 * to a cap, and a three-step eye icon shows progress toward it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public bool enabledTigr = true;

    public GameObject deadScreen;
    public Animator animChar;

    public GameObject[] tiles;
    public GameObject[] obstacleTest;
    public GameObject[] lineArr;

    public GameObject tigerObj;
    public GameObject pauseMenu;
    public GameObject player;

    public Animator pauseMenuStopGraphic;

    public int score = 0;
    public int speedBoost = 0;
    /// <summary>
    /// Cap on boosts; the eye icon shows full only when boostsCollected equals it.
    /// </summary>
    public int maxBoostCollected;
    public float speed = 10.0f;

    public bool dead = false;
    public bool jump = false;
    public bool paused = false;

    public Text scoreText;
    public Image eyePU;

    public Sprite eye0;
    public Sprite eye50;
    public Sprite eye100;

    public AudioSource deathClip;
    public AudioSource teleportClip;

    public Transform targetLeft;
    public Transform targetRight;

    /// <summary>
    /// Lane flags, from far left to far right. Start sets mid only, and each lane change clears one
    /// flag and sets its neighbour, so exactly one stays true.
    /// </summary>
    private bool outLeft = false;
    private bool inLeft = false;
    private bool mid = false;
    private bool inRight = false;
    private bool outRight = false;
    private bool nextSpawnSet = false;

    private int nextSpawn = 0;
    private int spawnIndex = 0;
    private int boostsCollected = 0;

    /// <summary>
    /// posX is the x of the next tile; obstacles are scattered within 200 units either side of it.
    /// </summary>
    private float posX = 0.0f;
    private float posZ = 0.0f;

    private Vector3 movement;

    void Start()
    {
        // timeScale is global and keeps its value across scene loads, so a restart after death,
        // which set it to 0, needs it reset here.
        Time.timeScale = 1;

        deadScreen.SetActive(false);
        pauseMenu.SetActive(false);
        player.transform.position = new Vector3(-90.0f, 63.33f, 0.0f);
        // Seven tiles are laid at x 0 to 1200, leaving posX at 1400; the first tile gets no
        // obstacles and the other six get two each, twelve in all.
        for (int i = 0; i < 7; i++)
        {
            SpawnTiles();
            animChar = animChar.GetComponent<Animator>();

            if(i > 0)
            {
                SpawnObstacles();
                SpawnObstacles();
            }
        }
        mid = true;
        inLeft = false;
        inRight = false;
        outLeft = false;
        outRight = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!jump && Input.GetKeyDown("a"))
        {
            if (mid == true) {
                // MoveTowards moves at most 9.65 units toward the left target in one call, so each
                // key press is a single step, not a glide.
                transform.position = Vector3.MoveTowards(transform.position, targetLeft.position, 9.65f);
                animChar.SetBool("JumpLft", true);
                animChar.SetBool("Run", false);

                mid = false;
                inLeft = true;
            }

            else if (inLeft == true) {
                transform.position = Vector3.MoveTowards(transform.position, targetLeft.position, 9.65f);
                animChar.SetBool("JumpLft", true);
                animChar.SetBool("Run", false);
                inLeft = false;
                outLeft = true;
            }

            else if (inRight == true)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetLeft.position, 9.65f);
                animChar.SetBool("JumpLft", true);
                animChar.SetBool("Run", false);
                inRight = false;
                mid = true;
            }
            else if (outRight == true)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetLeft.position, 9.65f);
                animChar.SetBool("JumpLft", true);
                animChar.SetBool("Run", false);
                outRight = false;
                inRight = true;
            }
            else if (outLeft == true)
                return;
        }


        if (!jump && Input.GetKeyDown("d"))
        {
            if (mid == true){
                // Right steps are capped at 9.65 times speed, for example 96.5 units at the
                // default speed of 10.
                transform.position = Vector3.MoveTowards(transform.position, targetRight.position, 9.65f  * speed);
                animChar.SetBool("JumpRt", true);
                animChar.SetBool("Run", false);

                mid = false;
                inRight = true;
            }
            else if (inLeft == true){
                transform.position = Vector3.MoveTowards(transform.position, targetRight.position, 9.65f  * speed);
                animChar.SetBool("JumpRt", true);
                animChar.SetBool("Run", false);

                inLeft = false;
                mid = true;
            }
            else if (inRight == true){
                transform.position = Vector3.MoveTowards(transform.position, targetRight.position, 9.65f * speed);
                animChar.SetBool("JumpRt", true);
                animChar.SetBool("Run", false);

                inRight = false;
                outRight = true;
            }
            else if (outLeft == true){
                transform.position = Vector3.MoveTowards(transform.position, targetRight.position, 9.65f * speed);
                animChar.SetBool("JumpRt", true);
                animChar.SetBool("Run", false);
                outLeft = false;
                inLeft = true;
            }
            else if (outRight == true)
                return;
        }

        if (Input.GetKeyDown("r") && dead == true)
        {
            // Only honoured after death; Update keeps running while timeScale is 0, so keys still
            // work on the dead screen.
            SceneManager.LoadScene(1);
        }
        if (Input.GetKeyDown("p"))
        {
            if (paused == false)
            {
                paused = true;
                // At timeScale 0 FixedUpdate stops, which halts movement; OnGUI then shows the
                // pause menu.
                Time.timeScale = 0f;
            }
            else
            {
                paused = false;
                Time.timeScale = 1f;
            }
        }

        // Integer division: with a cap of 10, counts 5 to 9 show eye50, 10 shows eye100 and 0 to 4
        // show eye0; with a cap of 0 the first test fails and eye100 shows.
        if (boostsCollected >= maxBoostCollected/2 && boostsCollected < maxBoostCollected)
        {
            eyePU.sprite = eye50;
        }

        else if (boostsCollected == maxBoostCollected)
        {
            eyePU.sprite = eye100;
        }

        else
        {
            eyePU.sprite = eye0;
        }

        // The death sound plays in the frame of death, before OnGUI shows the dead screen, and
        // is not restarted after.
        if (dead == true && !deadScreen.activeSelf)
        {
            PlayDeathAudio();
        }

    }
    void FixedUpdate()
    {
        // While enabledTigr is false, each physics step returns the animator to running.
        if (enabledTigr == false)
        {
            animChar.SetBool("Run", true);
            animChar.SetBool("JumpLft", false);
            animChar.SetBool("JumpRt", false);
        }
        // The pause menu is hidden here only once time runs again, since FixedUpdate does not run
        // at timeScale 0.
        if (paused == false)
        {
            pauseMenu.SetActive(false);
        }
        // Moves speed units per physics step along the player's rotated left direction; the step
        // is not scaled by time, so a boost raises it directly.
        movement = player.transform.rotation * Vector3.left;
        transform.Translate(movement * speed);

    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        // Entering a tile extends the track by one tile and two obstacles and adds 10 points.
        if (other.name == "Tile")
        {
            SpawnTiles();
            SpawnObstacles();
            SpawnObstacles();

            score += 10;
            UpdateScore();
        }
        if (other.name == "Branch")
        {
            Debug.Log("dead");
            dead = true;
            PlayDeathAudio();
        }

        // Each boost multiplies speed by 1.05, so 10 becomes 10.5 and then 11.025. At the cap the
        // return leaves the pickup in place and skips the destroy below.
        if(other.name == "SpeedBoost" || other.name == "exposed"){
            if (boostsCollected < maxBoostCollected){
                animChar.speed *= 1.05f;
                speed *= 1.05f;
                boostsCollected++;
            }
            else{
                return;
            }
        }
        // Anything else touched is removed, including a Branch after it has killed; tiles, sparks
        // and Wires stay. Shoes has no case of its own here, so it is only destroyed.
        if (other.name != "Tile" && other.name != "sparks" && other.tag != "Wires")
        {
            Destroy(other.gameObject);

            if (other.name == "turnL" || other.name == "turnR" || other.name == "broken")
            {
                dead = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Tiles behind the player are removed as it leaves them, so only a moving window of track
        // exists.
        if (other.name == "Tile")
        {
            Destroy(other.gameObject);
        }
    }

    void UpdateScore()
    {
        scoreText.text = score.ToString();
    }

    void SpawnTiles()
    {
        // Index 4 is used only right after index 3; a random 4 at any other time becomes 0.
        spawnIndex = Random.Range(0, tiles.Length);

        if (spawnIndex == 4 && nextSpawn != 4)
        {
            spawnIndex = 0;
        }

        if (nextSpawnSet == true)
        {
            spawnIndex = nextSpawn;
            nextSpawn = 0;
            nextSpawnSet = false;
        }
        // Renamed to Tile so OnTriggerEnter and OnTriggerExit recognise it, whatever prefab it
        // came from.
        GameObject tile = Instantiate(tiles[spawnIndex], new Vector3(posX, -168.6878f, -14.64534f), Quaternion.identity);
        // Tile 3 forces tile 4 as the next spawn through nextSpawn and nextSpawnSet.
        if (spawnIndex == 3)
        {
            nextSpawn = 4;
            nextSpawnSet = true;
        }
        tile.name = "Tile";
        posX += 200.0f;
    }

    void SpawnObstacles()
    {
        // Random.Range with ints excludes the upper bound, so lanes 0 to 4 of lineArr can be
        // chosen; the height comes from lane 0 plus 2.
        int randomObs = Random.Range(0, obstacleTest.Length);
        posZ = lineArr[Random.Range(0, 5)].transform.position.z;
        float posY = lineArr[0].transform.position.y;
        GameObject obstacle;
        // Prefab index 2 gets a random yaw and the name Branch, which OnTriggerEnter treats as
        // lethal.
        if(randomObs == 2){
            // x is drawn from 200 units behind to 200 units ahead of posX, which already points
            // past the newest tile.
            obstacle = Instantiate(obstacleTest[randomObs], new Vector3(Random.Range(posX - 200.0f, posX + 200.0f), posY + 2, posZ), Quaternion.Euler(0.0f, Random.Range(0,360), 0.0f));
            obstacle.name = "Branch";
        }
        else{
            obstacle = Instantiate(obstacleTest[randomObs], new Vector3(Random.Range(posX - 200.0f, posX + 200.0f), posY + 2, posZ), Quaternion.identity);
        }
        // Instantiate appends (Clone) to the prefab name; renaming it to SpeedBoost lets
        // OnTriggerEnter count it as a boost.
        if (obstacle.name == "powerUpSpeedBoost(Clone)")
        {
            obstacle.name = "SpeedBoost";
        }

        if (obstacle.name == "shoes mesh fix(Clone)")
        {
            obstacle.name = "Shoes";
        }
    }

    void OnGUI()
    {
        if (paused)
        {
            pauseMenu.SetActive(true);
        }

        // Runs on each GUI event, so once the player is dead timeScale stays 0 until the scene is
        // reloaded.
        if (dead)
        {
            Time.timeScale = 0.0f;
            deadScreen.SetActive(true);
        }
    }

    void PlayTeleportAudio()
    {
        teleportClip.Play();
    }

    void PlayDeathAudio()
    {
        deathClip.Play();
    }
}
