/*
 * Runs the main gameplay scene as a Unity component. Start reads the saved Data to set up the HUD,
 * the music, the camera zoom and the level 6 and 7 ending or enemy branch, then Resume sets
 * running so that Update starts TouchEvent every frame. TouchEvent sends mouse releases to the GUI
 * rects (book, retry, tweet, volume and the yes/no query) and sends presses to a scene raycast
 * that feeds alpacas. The query flags and query_wait are shared by TouchEvent, the ShowFirstQuery
 * and ShowLastQuery coroutines and OnGUI. The audio and background coroutines fade in steps of 0.1
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class GameMain : GameAbstruct {

  /// <summary>
  /// Gates Update. It is cleared when the status book opens and set again by Resume.
  /// </summary>
  public bool running = false;
  public AlpakaManager alpaka_manager;
  public Manager      m;

  public AudioClip clip_attack;
  public AudioClip clip_mix;
  public GameObject bgm;

  public Book book;
  /// <summary>
  /// True while an ending started by Ending is running. TouchEvent ignores all input while it is
  /// set.
  /// </summary>
  public bool ENDING;
  public Ending ending;
  public bool ending_desc;

  /// <summary>
  /// Counts yes and no taps together. An answer takes effect on the second tap and then resets this
  /// to 0, so one yes followed by one no acts as no.
  /// </summary>
  public int  touch_count;
  public bool TOUCH_RETRY = false;

  /// <summary>
  /// Set only at the end of the matching Show coroutine, about 3.2 seconds after it starts.
  /// query_wait blocks feeding during that delay.
  /// </summary>
  public bool SHOW_FIRST_QUERY = false;
  public bool SHOW_LAST_QUERY = false;
  public bool query_wait = false;

  public GameObject back;

  public AudioClip bgm_2;

  /// <summary>
  /// Set when the game starts in the ending state or returns from an ending.
  /// </summary>
  public bool no_mix = false;
  /// <summary>
  /// Makes sure Data.GameRetry runs at most once, even if the retry is confirmed again during the
  /// 0.5 second wait before quitting.
  /// </summary>
  public bool retry_touched = false;


  // Use this for initialization
  virtual public void Start ()
  {
    if (Data.enemy_enable == Data.YES) {
      Textures.StartEnemyAlpaka();
    }

    // Builds the HUD and starts the alpacas first, so the level branches below can add the enemy
    // gauges on top.
    Resume(true);

    // GetInt returns 0 for a key that was never saved, so dialog 12 shows on the first run, and
    // 9999 marks it as shown.
    if (PlayerPrefs.GetInt("GAME_FIRST") == 0) {
      Textures.GameFirst();
      GuiResources.game_desc.ShowDialog(12);
      PlayerPrefs.SetInt("GAME_FIRST", 9999);
      PlayerPrefs.Save();
    }

    WebMediator.Install();

    // Type 0 fades in the clip already assigned to bgm. Other types switch to bgm_2 first.
    if (Data.alpaka_type == 0) {
      StartCoroutine_Auto(PlayBGM());
    } else {
      ChangeBGM();
    }

    // At level 6, if either of endings 0 or 1 is still locked, the game enters the ending state
    // and unlocks the one for this alpaca type. If the type's later ending (2 for type 0, 3 for
    // type 1) is unlocked, the last query is offered. Otherwise an enemy with hp left appears.
    if (Data.level == 6) {
      if (Data.alpaka_type == 0) {
        if (Data.ending_enabled[0] != Data.YES || Data.ending_enabled[1] != Data.YES) {
          Data.EndingNow();
          Data.EndingEnable(0);
        } else if (Data.ending_enabled[2] == Data.YES) {
          if (Data.ending_now == Data.NO && Data.enemy_enable == Data.NO) {
            StartCoroutine_Auto(ShowLastQuery());
          }
        } else {
          if (Data.ending_now == Data.NO && Data.enemy_enable == Data.NO && Data.enemy_hp != 0) {
            Data.EnemyEnable();
            SetEnemyGauge();
            alpaka_manager.enemy.Appear();
          }
        }
      } else if (Data.alpaka_type == 1) {
        if (Data.ending_enabled[0] != Data.YES || Data.ending_enabled[1] != Data.YES) {
          Data.EndingNow();
          Data.EndingEnable(1);
        } else if (Data.ending_enabled[3] == Data.YES) {
          if (Data.ending_now == Data.NO && Data.enemy_enable == Data.NO) {
            StartCoroutine_Auto(ShowLastQuery());
          }
        } else {
          if (Data.ending_now == Data.NO && Data.enemy_enable == Data.NO && Data.enemy_hp != 0) {
            Data.EnemyEnable();
            SetEnemyGauge();
            alpaka_manager.enemy.Appear();
          }
        }
      }
    } else if (Data.level == 7) {
      if (Data.alpaka_type == 0) {
        Data.EndingNow();
        Data.EndingEnable(2);
      } else if (Data.alpaka_type == 1) {
        Data.EndingNow();
        Data.EndingEnable(3);
      }
    }

    if (Data.ending_now == Data.YES) {
      no_mix = true;
    }

    // Type 1 zooms out by one unit for each level above 4. For example, level 6 adds 2, and level
    // 4 or lower adds nothing.
    if (Data.alpaka_type == 1) {
      for (var i = 4; i < Data.level; i++) {
        Camera.main.orthographicSize += 1;
      }
    }
  }


  /// <summary>
  /// With first set to false it only clears book and sets running, which brings back the OnGUI
  /// icons and the per-frame input.
  /// </summary>
  virtual public void Resume(bool first)
  {
    if (first) {
      GuiResources.StartMain();
      GuiResources.SetEnergyGauge(Data.exp, Data.GetNextExp());
      GuiResources.energy_gauge.SetNextValue(Data.exp, false);
      GuiResources.energy_num.SetNumber(Data.exp, false);

      // Restores an enemy fight already in progress. The gauges are created at the saved values,
      // then animated.
      if (Data.enemy_enable == Data.YES) {
        SetEnemyGauge();

        Debug.Log(Data.enemy_hp);
        GuiResources.enemy_gauge.SetNextValue(Data.enemy_hp, true);
        GuiResources.power_gauge.SetNextValue(Data.power, true);

        alpaka_manager.enemy.Appear();
        alpaka_manager.enemy.Run();
      }

      alpaka_manager.Run();
      alpaka_manager.FoodAlpakaEnable(true);
    }

    book    = null;
    running = true;
  }


  // Update is called once per frame
  public void Update ()
  {
    // Starts a new TouchEvent coroutine every frame. Only the retry path yields across frames.
    if (running) {
      StartCoroutine_Auto(TouchEvent());
    }
  }


  /// <summary>
  /// Loads the enemy textures and creates the power and enemy gauges at their current values and
  /// maxima, with no fill animation.
  /// </summary>
  virtual public void SetEnemyGauge()
  {
    Textures.StartEnemyAlpaka();
    Textures.StartEnemyFight();

    GuiResources.StartPowerGauge(Data.power, Data.POWER_MAX);
    GuiResources.power_gauge.SetNextValue(Data.power, false);

    GuiResources.StartEnemyGauge(Data.enemy_hp, Data.ENEMY_HP_MAX);
    GuiResources.enemy_gauge.SetNextValue(Data.enemy_hp, false);
  }


  /// <summary>
  /// Releases are checked first. The press or hold branch runs only in frames with no release.
  /// </summary>
  virtual public IEnumerator TouchEvent()
  {
    if (ENDING) yield break;

    Vector3 pos;

    if (Input.GetMouseButtonUp(0)) {
      // GUI rects measure y from the top, while the mouse measures it from the bottom. For
      // example, mouse y 100 on a 960-pixel screen becomes 860.
      pos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

      // Stops running so no input is handled until Resume. A non-null book also hides the icons in
      // OnGUI.
      if (GuiResources.icon_status.rect.Contains(pos)) {
        running   = false;
        PlayClick();
        GameObject book_obj = Instantiate(Resources.Load("prefab/Book")) as GameObject;
        book = book_obj.GetComponent(typeof(Book)) as Book;
        book.Open(this);

        yield break;
      }

      if (GuiResources.icon_retry.rect.Contains(pos)) {
        // Acts only in the ending state, which is also the only time OnGUI draws the retry icon.
        if (Data.ending_now == Data.YES) {
          PlayClick();
          Textures.StartRetryQuery();
          GuiResources.StartQuery();
          TOUCH_RETRY = true;
        }
        yield break;
      }

      if (GuiResources.tweet.rect.Contains(pos)) {
        PlayClick();
        WebMediator.DoTweet(Data.GetTweetStr());
        yield break;
      }

      if (GuiResources.icon_volume.rect.Contains(pos)) {
        PlayClick();
        bool stop = Data.ChangeVolume();
        if (stop) {
          bgm.audio.Stop();
        } else {
          StartCoroutine_Auto(PlayBGM());
        }
        yield break;
      }

      // The yes and no rects are tested only while a query is raised.
      if (TOUCH_RETRY || SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
        if (GuiResources.query_yes.rect.Contains(pos)) {
          touch_count++;
          if (touch_count >= 2) {
            PlayClick();
            if (TOUCH_RETRY) {
              TOUCH_RETRY = false;
              touch_count = 0;
              Textures.StopQuery();

              if (!retry_touched) {
                retry_touched = true;
                Data.GameRetry();
              }

              // The yes on retry waits 0.5 seconds so the click can play, then quits the
              // application.
              yield return new WaitForSeconds(0.5f);
              Application.Quit();

            } else if (SHOW_FIRST_QUERY) {
              // The yes on the first query switches to alpaka type 1 and assigns its music clip
              // without playing it.
              bgm.audio.clip = bgm_2;
              Data.ChangeAlpaka(1);
              touch_count = 0;
              SHOW_FIRST_QUERY = false;
              Textures.StopQuery();
              alpaka_manager.UpdateExp(true);
            } else if (SHOW_LAST_QUERY) {
              // The yes on the last query starts the enemy fight and LightUp undoes the 0.4
              // dimming.
              touch_count = 0;
              SHOW_LAST_QUERY = false;
              Data.EnemyEnable();
              Textures.StopQuery();
              SetEnemyGauge();
              StartCoroutine_Auto(LightUp());
              alpaka_manager.alpaka.enemy.Appear();
            }
          }
        } else if (GuiResources.query_no.rect.Contains(pos)) {
          // A no on the first query keeps the type. A no on the last query goes to ending 0 or 1,
          // by alpaka type.
          if (SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
            touch_count++;
            if (touch_count >= 2) {
              PlayClick();
              if (SHOW_FIRST_QUERY) {
                touch_count = 0;
                SHOW_FIRST_QUERY = false;
                Textures.StopQuery();
                alpaka_manager.UpdateExp(true);
              } else if (SHOW_LAST_QUERY) {
                touch_count = 0;
                SHOW_LAST_QUERY = false;
                Textures.StopQuery();
                if (Data.alpaka_type == 0) {
                  Ending(0);
                } else {
                  Ending(1);
                }
              }
            }
          } else {
            // On the retry query a single tap on no dismisses it.
            PlayClick();
            touch_count = 0;
            TOUCH_RETRY = false;
            Textures.StopQuery();
          }
        }
      }

    } else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {

      // Feeding is blocked while any query is pending or still fading in.
      if (!query_wait && !TOUCH_RETRY && !SHOW_FIRST_QUERY && !SHOW_LAST_QUERY) {
        // The raycast takes raw screen coordinates, so y is not flipped here.
        pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var obj = GetRaycastObj(Camera.main, pos);
        if (obj != null) {
          // Touches are ignored at level LEVEL_MAX - 1 and above, and at level 7 for type 1.
          // Touching the enemy counts only once it is enabled.
          if (Data.level < Data.LEVEL_MAX - 1) {
            if (Data.level != 7 || Data.alpaka_type != 1) {
              if (obj.name == "alpaka") {
                alpaka_manager.TouchFoodAlpaka(obj);
              } else if (obj.name == "enemy") {
                if (Data.enemy_enable == Data.YES) {
                  alpaka_manager.TouchFoodAlpaka(obj);
                }
              }
            }
          }
        }
      }
    }
  }


  /// <summary>
  /// Restarts the attack clip from the beginning on every call.
  /// </summary>
  virtual public void PlayAttack()
  {
    if (Data.volume_off == Data.NO) {
      audio.Stop();
      audio.clip = clip_attack;
      audio.Play();
    }
  }


  /// <summary>
  /// Repeated calls leave the mix clip running when it is already playing, instead of restarting
  /// it.
  /// </summary>
  virtual public void PlayMix()
  {
    if (Data.volume_off == Data.NO) {
      if (audio.clip == clip_mix) {
        if (!audio.isPlaying) {
          audio.Play();
        }
      } else {
        audio.Stop();
        audio.clip = clip_mix;
        audio.Play();
      }
    }
  }


  virtual public void PlayClick()
  {
    if (Data.volume_off == Data.NO) {
      // Plays on the Manager's audio source, so clicks do not cut off the attack or mix sounds on
      // this object's source.
      m.audio.Play();
    }
  }


  /// <summary>
  /// Fades in from volume 0.5 to 1.0 in 0.1 steps over 0.5 seconds. It does nothing while the
  /// volume is off.
  /// </summary>
  virtual public IEnumerator PlayBGM()
  {
    if (Data.volume_off == Data.NO) {
      bgm.audio.volume = 0.5f;
      bgm.audio.Play();

      yield return new WaitForSeconds(0.1f);
      bgm.audio.volume = 0.6f;

      yield return new WaitForSeconds(0.1f);
      bgm.audio.volume = 0.7f;

      yield return new WaitForSeconds(0.1f);
      bgm.audio.volume = 0.8f;

      yield return new WaitForSeconds(0.1f);
      bgm.audio.volume = 0.9f;

      yield return new WaitForSeconds(0.1f);
      bgm.audio.volume = 1.0f;
    }
  }


  /// <summary>
  /// Fades out whatever the volume setting is, then stops and resets the volume to 1.0 so the next
  /// play does not start quiet.
  /// </summary>
  virtual public IEnumerator StopBGM()
  {
    bgm.audio.volume = 0.9f;

    yield return new WaitForSeconds(0.1f);
    bgm.audio.volume = 0.8f;

    yield return new WaitForSeconds(0.1f);
    bgm.audio.volume = 0.7f;

    yield return new WaitForSeconds(0.1f);
    bgm.audio.volume = 0.6f;

    yield return new WaitForSeconds(0.1f);
    bgm.audio.volume = 0.5f;

    yield return new WaitForSeconds(0.1f);
    bgm.audio.Stop();
    bgm.audio.volume = 1.0f;
  }


  virtual public void ChangeBGM()
  {
    bgm.audio.clip = bgm_2;
    StartCoroutine_Auto(PlayBGM());
  }


  /// <summary>
  /// After 1 second, brightens the background from 0.4 to full white in 0.1 second steps.
  /// </summary>
  virtual public IEnumerator LightUp()
  {
    yield return new WaitForSeconds(1);
    back.renderer.material.color = new Color(0.4f, 0.4f, 0.4f, 1);

    yield return new WaitForSeconds(0.1f);
    back.renderer.material.color = new Color(0.6f, 0.6f, 0.6f, 1);

    yield return new WaitForSeconds(0.1f);
    back.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1);

    yield return new WaitForSeconds(0.1f);
    back.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1);
  }


  /// <summary>
  /// query_wait stops a second start. The panel textures load at once, but OnGUI draws the panel
  /// only once SHOW_FIRST_QUERY is set, after the dimming and a 2 second pause.
  /// </summary>
  virtual public IEnumerator ShowFirstQuery()
  {
    if (!query_wait) {
      Textures.StartFirstQuery();
      GuiResources.StartQuery();

      query_wait = true;

      yield return new WaitForSeconds(1);
      back.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1);

      yield return new WaitForSeconds(0.1f);
      back.renderer.material.color = new Color(0.6f, 0.6f, 0.6f, 1);

      yield return new WaitForSeconds(0.1f);
      back.renderer.material.color = new Color(0.4f, 0.4f, 0.4f, 1);

      yield return new WaitForSeconds(2);
      SHOW_FIRST_QUERY = true;
      query_wait = false;
    }
  }


  /// <summary>
  /// Same sequence as ShowFirstQuery, but it raises SHOW_LAST_QUERY.
  /// </summary>
  virtual public IEnumerator ShowLastQuery()
  {
    if (!query_wait) {
      Textures.StartLastQuery();
      GuiResources.StartQuery();

      query_wait = true;

      yield return new WaitForSeconds(1);
      back.renderer.material.color = new Color(0.8f, 0.8f, 0.8f, 1);

      yield return new WaitForSeconds(0.1f);
      back.renderer.material.color = new Color(0.6f, 0.6f, 0.6f, 1);

      yield return new WaitForSeconds(0.1f);
      back.renderer.material.color = new Color(0.4f, 0.4f, 0.4f, 1);

      yield return new WaitForSeconds(2);
      SHOW_LAST_QUERY = true;
      query_wait = false;
    }
  }


  virtual public void EventFirst()
  {
  }


  /// <summary>
  /// The ENDING check keeps repeated calls from starting a second ending coroutine.
  /// </summary>
  virtual public void Ending(int ending_type)
  {
    if (!ENDING) {
      Data.EndingNow();
      ENDING = true;
      ending.StartCoroutine_Auto(ending.EndingStart(ending_type));
    }
  }


  /// <summary>
  /// Clearing ENDING lets TouchEvent accept input again.
  /// </summary>
  virtual public void EndingReturn()
  {
    if (ENDING) {
      no_mix = true;
      ENDING = false;
    }
  }


  /// <summary>
  /// The icons are hidden while the book is open. The power gauge shows only while the enemy has hp
  /// left, but the enemy gauge stays visible at 0.
  /// </summary>
  virtual public void OnGUI()
  {
    GuiResources.energy_str.Draw(Textures.energy_str);
    GuiResources.energy_gauge.Draw(false);
    GuiResources.energy_num.Draw(false);

    if (book == null) {
      GuiResources.icon_status.Draw(Textures.icon_status);
      GuiResources.tweet.Draw(Textures.tweet);
      GuiResources.icon_volume.Draw(Textures.icon_volume);

      if (Data.ending_now == Data.YES) {
        GuiResources.icon_retry.Draw(Textures.icon_retry);
      }
    }

    GuiResources.ending_per.DrawWithColor(
      new Color(1, 1, 1, 1.0f), Textures.ending_per
    );

    GuiResources.ending_per_num.Draw(false);
    GuiResources.game_desc.Draw(Textures.game_desc, Time.deltaTime);

    if (Data.enemy_enable == Data.YES) {
      if (Data.enemy_hp > 0) {
        GuiResources.power_str.Draw(Textures.power_str);
        GuiResources.power_gauge.Draw(false);
      }

      GuiResources.enemy_str.Draw(Textures.enemy_str);
      GuiResources.enemy_gauge.Draw(false);
    }

    if (TOUCH_RETRY || SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
      GuiResources.query.Draw(Textures.query);
    }
  }
}
