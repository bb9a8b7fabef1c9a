/*
 * Runs one round of the game. At start it finds the player, world and monster controllers by tag.
 * On each physics step it raises monster spawn chances and caps as the score climbs, and counts
 * down the antler power-up. Trigger objects and other controllers call its public methods to
 * report snares, boosts, antlers, crashes and kills, and it passes each on to the player, world or
 * monster controller. A crash or kill stops scoring at once, then clears isRunning three seconds
 * later, which switches OnGUI from the in-play score bar and mute and pause buttons to the
 * game-over summary with restart and exit buttons.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameController : MonoBehaviour
{
    public PlayerController player;

    public WorldController world;

    public MonstersController monsters;

    /// <summary>
    /// Stays true through the three-second crash delay; FixedUpdate returns early and OnGUI shows
    /// the summary once it is false.
    /// </summary>
    public bool isRunning = true;

    public int score;

    /// <summary>
    /// Cleared the moment a crash or kill begins, well before isRunning, and checked first so a
    /// second crash or kill is ignored.
    /// </summary>
    public bool isScoring = true;

    /// <summary>
    /// These four totals are shown beside the events panel on the game-over screen; Start resets
    /// all of them to zero.
    /// </summary>
    public int vultureCount;

    public int wolfCount;

    public int antlerCount;

    public int appleCount;

    bool spedUp;

    public Texture2D gameOver1;

    public Texture2D gameOver2;

    public Texture2D gameOver3;

    public Texture2D scoreBG;

    public Texture2D eventsBG;

    public Texture2D events;

    public GUIStyle scoreStyle;

    public GUIStyle scoreStyle2;

    public Texture2D vultureTex;

    public Texture2D vultureDeadTex;

    public GUIStyle restartStyle;

    public GUIStyle exitStyle;

    public GUIStyle muteStyle;

    public GUIStyle unMuteStyle;

    public GUIStyle pauseStyle;

    public GUIStyle unPauseStyle;

    public GUIStyle pauseOverStyle;

    bool musicOn = true;

    public bool isPaused;

    /// <summary>
    /// Captured in Start so unpausing restores the scale the scene began with rather than a fixed
    /// 1.
    /// </summary>
    float defaultTimeScale;

    /// <summary>
    /// Net count of Snare(true) minus Snare(false) calls, which is how many snare areas the player
    /// is inside at once.
    /// </summary>
    int snareCount;

    bool boostOn;

    public bool antlers;

    /// <summary>
    /// Counts fixed physics steps since AntlersOn, not seconds.
    /// </summary>
    int antlersTimer;
    public virtual void Start()
    {
        // Each lookup takes element 0 of the tagged objects, so Start throws if nothing carries
        // the tag; GetComponent by type name gives null if that component is absent.
        player = (PlayerController)GameObject.FindGameObjectsWithTag("Player")[0].GetComponent("PlayerController");
        world = (WorldController)GameObject.FindGameObjectsWithTag("World")[0].GetComponent("WorldController");
        monsters = (MonstersController)GameObject.FindGameObjectsWithTag("MonsterSpawn")[0].GetComponent("MonstersController");
        defaultTimeScale = Time.timeScale;
        vultureCount = 0;
        wolfCount = 0;
        antlerCount = 0;
        appleCount = 0;
    }

    public virtual void FixedUpdate()
    {
        if (!isRunning)
        {
            return;
        }
        // Spawn tiers by score, rolled once per fixed step. Integer Random.Range excludes its
        // upper bound, so Range(1, 70) == 1 is a 1 in 69 chance and Range(1, 140) == 1 is 1 in
        // 139. A monster spawns only while fewer than the tier's cap with that tag exist. At a
        // score of 100 or less nothing spawns; at 950, for example, at most two vultures and one
        // wolf can be alive.
        if (score > 100 && score < 400)
        {
            if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 1)
            {
                monsters.Spawn();
            }
        }
        else
        {
            if (score >= 400 && score < 900)
            {
                if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 1)
                {
                    monsters.Spawn();
                }
                if (UnityEngine.Random.Range(1, 140) == 1 && GameObject.FindGameObjectsWithTag("Wolf").Length < 1)
                {
                    monsters.SpawnWolf();
                }
            }
            else
            {
                if (score >= 900 && score < 1500)
                {
                    if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 2)
                    {
                        monsters.Spawn();
                    }
                    if (UnityEngine.Random.Range(1, 140) == 1 && GameObject.FindGameObjectsWithTag("Wolf").Length < 1)
                    {
                        monsters.SpawnWolf();
                    }
                }
                else
                {
                    if (score >= 1500 && score < 2200)
                    {
                        if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 2)
                        {
                            monsters.Spawn();
                        }
                        if (UnityEngine.Random.Range(1, 140) == 1 && GameObject.FindGameObjectsWithTag("Wolf").Length < 2)
                        {
                            monsters.SpawnWolf();
                        }
                    }
                    else
                    {
                        if (score >= 2200 && score < 3000)
                        {
                            if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 3)
                            {
                                monsters.Spawn();
                            }
                            if (UnityEngine.Random.Range(1, 140) == 1 && GameObject.FindGameObjectsWithTag("Wolf").Length < 2)
                            {
                                monsters.SpawnWolf();
                            }
                        }
                        else
                        {
                            // Top tier has no upper bound: from 3000 on, up to four vultures and
                            // three wolves.
                            if (score >= 3000)
                            {
                                if (UnityEngine.Random.Range(1, 70) == 1 && GameObject.FindGameObjectsWithTag("Vulture").Length < 4)
                                {
                                    monsters.Spawn();
                                }
                                if (UnityEngine.Random.Range(1, 140) == 1 && GameObject.FindGameObjectsWithTag("Wolf").Length < 3)
                                {
                                    monsters.SpawnWolf();
                                }
                            }
                        }
                    }
                }
            }
        }
        // The warning fires once because the check is exact equality at step 160, and the power-up
        // ends at step 180. Calling AntlersOn again resets the count to zero, which extends it.
        if (antlers)
        {
            ++antlersTimer;
            if (antlersTimer == 160)
            {
                player.AntlersWarn();
            }
            if (antlersTimer >= 180)
            {
                player.AntlersOff();
                antlers = false;
            }
        }
    }

    public virtual void OnGUI()
    {
        // Game-over summary, drawn once isRunning is false. Sizes are fractions of the screen
        // apart from the fixed 30 and 60 pixel margins.
        if (!isRunning)
        {
            Texture2D gameOverTex = null;
            // Background chosen by final score in three bands: below 1000, 1000 to 1999, and 2000
            // or more.
            if (score < 1000)
            {
                gameOverTex = gameOver1;
            }
            if (score >= 1000 && score < 2000)
            {
                gameOverTex = gameOver2;
            }
            if (score >= 2000)
            {
                gameOverTex = gameOver3;
            }
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), gameOverTex);
            GUI.DrawTexture(new Rect(Screen.width - (Screen.width / 2.5f) - 30, Screen.height / 30, Screen.width / 2.5f, Screen.height * 0.7f), eventsBG);
            GUI.DrawTexture(new Rect(Screen.width - (Screen.width / 2.9f) - 30, Screen.height / 12, Screen.width / 8, Screen.height * 0.6f), events);
            GUI.Label(new Rect(Screen.width - (Screen.width / 2.9f) - 30, Screen.height / 11, Screen.width / 3.3f, Screen.height * 0.1f), "x " + wolfCount, scoreStyle);
            GUI.Label(new Rect(Screen.width - (Screen.width / 2.9f) - 30, Screen.height / 4, Screen.width / 3.3f, Screen.height * 0.1f), "x " + vultureCount, scoreStyle);
            GUI.Label(new Rect(Screen.width - (Screen.width / 2.9f) - 30, Screen.height / 2.5f, Screen.width / 3.3f, Screen.height * 0.1f), "x " + appleCount, scoreStyle);
            GUI.Label(new Rect(Screen.width - (Screen.width / 2.9f) - 30, Screen.height / 1.8f, Screen.width / 3.3f, Screen.height * 0.1f), "x " + antlerCount, scoreStyle);
            GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height / 2.3f, Screen.width / 2, Screen.height * 0.3f), scoreBG);
            GUI.Label(new Rect(Screen.width * 0.1f, Screen.height / 2.37f, Screen.width / 2.3f, Screen.height * 0.3f), "Score: " + score, scoreStyle2);
            // x is the panel's left edge moved a further 30 px left, plus half the gap between two
            // width fractions. At 1000 px wide: 1000 - 400 - 60 + (400 - 222.2) / 2 ≈ 629.
            if (GUI.Button(new Rect(Screen.width - (Screen.width / 2.5f) - 60 + ((Screen.width / 2.5f - Screen.width / 4.5f) / 2), Screen.height / 10 + Screen.height * 0.62f, Screen.width / 3.5f, Screen.height * 0.14f), string.Empty, restartStyle))
            {
                Restart();
            }
            if (GUI.Button(new Rect(Screen.width - (Screen.width / 2.5f) - 60 + ((Screen.width / 2.5f - Screen.width / 4.5f) / 2), Screen.height / 10 + Screen.height * 0.75f, Screen.width / 4.5f, Screen.height * 0.12f), string.Empty, exitStyle))
            {
                // Exit loads scene index 0, while Restart reloads scene index 1, the same scene
                // the menu's start button opens.
                Application.LoadLevel(0);
            }
        }
        else
        {
            // In-play HUD: the score panel fills the bottom-right fifth of the screen, and two 50
            // px buttons sit at the bottom left, 7 and 74 px from the edge.
            GUI.DrawTexture(new Rect(Screen.width - (Screen.width / 2.5f), Screen.height - (Screen.height * 0.2f), Screen.width / 2.5f, Screen.height * 0.2f), scoreBG);
            GUI.Label(new Rect(Screen.width / 1.56f, Screen.height - 105, Screen.width, 80), "Score: " + score, scoreStyle2);
            // Style follows the current state, so the icon swaps each time ToggleMusic flips
            // musicOn.
            if (GUI.Button(new Rect(7, Screen.height - 55, 50, 50), string.Empty, musicOn == false ? muteStyle : unMuteStyle))
            {
                ToggleMusic();
            }
            if (GUI.Button(new Rect(7 + 67, Screen.height - 55, 50, 50), string.Empty, isPaused == false ? pauseStyle : unPauseStyle))
            {
                TogglePause();
            }
            if (isPaused)
            {
                // Drawn last so the overlay lies on top of the HUD.
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "Paused", pauseOverStyle);
            }
        }
    }

    /// <summary>
    /// The early return makes repeat crash or kill calls harmless once scoring has stopped. Scoring
    /// stops at once, but isRunning only turns false after three seconds so the crash can play out
    /// before the summary screen appears.
    /// </summary>
    public virtual IEnumerator PlayerCrash(string type)
    {
        if (!isScoring)
        {
            yield break;
        }
        isScoring = false;
        player.Crash(type);
        // Unlike PlayerKill, this path leaves the monsters running.
        world.Stop();
        // WaitForSeconds runs on scaled time, so pausing during this delay postpones the game-over
        // screen.
        yield return new WaitForSeconds(3f);
        isRunning = false;
        // audio is the first AudioSource on this object, the music track that ToggleMusic and
        // TogglePause also start and stop.
        audio.Stop();
        PlayGameOver();
    }

    /// <summary>
    /// Same sequence as PlayerCrash but also stops the monsters. Like it, this runs only when
    /// started with StartCoroutine; a plain call just builds the iterator.
    /// </summary>
    public virtual IEnumerator PlayerKill()
    {
        if (!isScoring)
        {
            yield break;
        }
        isScoring = false;
        player.Kill();
        world.Stop();
        monsters.Stop();
        yield return new WaitForSeconds(3f);
        isRunning = false;
        audio.Stop();
        PlayGameOver();
    }

    public virtual void Restart()
    {
        Application.LoadLevel(1);
    }

    public virtual void ToggleMusic()
    {
        musicOn = !musicOn;
        if (musicOn)
        {
            audio.Play();
        }
        else
        {
            audio.Stop();
        }
    }

    /// <summary>
    /// A timeScale of 0 halts FixedUpdate, so spawning and the antler countdown freeze while
    /// paused. Music is stopped and restarted only when musicOn is set, so a muted game stays
    /// silent after unpausing.
    /// </summary>
    public virtual void TogglePause()
    {
        isPaused = !isPaused;
        if (isPaused)
        {
            Time.timeScale = 0;
            if (musicOn)
            {
                audio.Stop();
            }
        }
        else
        {
            Time.timeScale = defaultTimeScale;
            if (musicOn)
            {
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Reference-counted so overlapping snare areas combine. Entering two areas in a row goes 0, 1,
    /// 2: world.SnareOn runs both times, but monsters.SnareOn only on the step to 1. Leaving one
    /// drops the count to 1 and calls world.SnareOn again; leaving the other reaches 0 and turns
    /// both off.
    /// </summary>
    public virtual void Snare(bool toggle)
    {
        if (toggle)
        {
            ++snareCount;
        }
        else
        {
            --snareCount;
        }
        if (snareCount > 0)
        {
            world.SnareOn();
            if (toggle && snareCount == 1)
            {
                monsters.SnareOn();
            }
        }
        else
        {
            world.SnareOff();
            monsters.SnareOff();
        }
    }

    /// <summary>
    /// Repeat calls during an active boost do nothing, so monsters and world are each told once per
    /// boost.
    /// </summary>
    public virtual void BoostOn()
    {
        if (!boostOn)
        {
            boostOn = true;
            monsters.BoostOn();
            world.Boost();
        }
    }

    /// <summary>
    /// Clears the flag so the next BoostOn goes through, and notifies only the monsters controller.
    /// </summary>
    public virtual void BoostOff()
    {
        boostOn = false;
        monsters.BoostOff();
    }

    /// <summary>
    /// Restarts the fixed-step countdown that FixedUpdate uses to warn and then end the antlers.
    /// </summary>
    public virtual void AntlersOn()
    {
        antlers = true;
        antlersTimer = 0;
        player.AntlersOn();
    }

    public virtual void PlayBoosh()
    {
        // Depends on component order: index 1 is the second AudioSource on this object, after the
        // music at index 0.
        AudioSource boosh = (AudioSource)GetComponents(typeof(AudioSource))[1];
        boosh.Play();
    }

    public virtual void PlayGameOver()
    {
        // Third AudioSource, played after the crash delay; the object must carry at least three.
        AudioSource gameOverSound = (AudioSource)GetComponents(typeof(AudioSource))[2];
        gameOverSound.Play();
    }

    public virtual void Main()
    {
    }
}
