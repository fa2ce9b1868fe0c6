/*
 * Loads textures by path from Unity's Resources folders into shared static fields that the rest of
 * the game draws from, grouped by screen or phase: player sprites, enemy sprites, gauges, picture
 * book pages, query prompts and endings. Load methods build each path from their arguments and
 * from shared Data state such as prefix, alpaka_type, rare and the current levels. Each matching
 * release method sets its fields to null and then calls Resources.UnloadUnusedAssets, so textures
 * no longer referenced anywhere can be freed. Many load methods call their release method first,
 * so only one set per group is held at a time. Init must run before stage-one player sprites or
 * book page 0 are requested, because both reuse the alpaka_food_walk textures it loads.
 */
using System;

using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Every member is static, so each texture reference is shared process-wide; a field is null until
/// the method that loads it has run, and null again after its release method runs.
/// </summary>
public static class Textures
{
    /// <summary>
    /// NonSerialized keeps these fields out of serialization, so their values exist only at run
    /// time after a load method assigns them.
    /// </summary>
    [NonSerialized()]
    public static Texture2D yes;

    [NonSerialized()]
    public static Texture2D no;

    [NonSerialized()]
    public static Texture2D back;

    [NonSerialized()]
    public static Texture2D tweet;

    [NonSerialized()]
    public static Texture2D prev;

    [NonSerialized()]
    public static Texture2D next;

    [NonSerialized()]
    public static Texture2D book_to;

    [NonSerialized()]
    public static Texture2D review;

    [NonSerialized()]
    public static Texture2D slash;

    [NonSerialized()]
    public static Texture2D mark_none;

    [NonSerialized()]
    public static Texture2D icon_status;

    [NonSerialized()]
    public static Texture2D icon_volume;

    [NonSerialized()]
    public static Texture2D icon_retry;

    /// <summary>
    /// Current player sprite frames, filled by StartAlpakaNormal or StartAlpakaRare and cleared by
    /// StopAlpaka; book pages for the current stage reuse these references instead of loading a
    /// second time.
    /// </summary>
    [NonSerialized()]
    public static Texture2D alpaka_stay_1;

    [NonSerialized()]
    public static Texture2D alpaka_stay_2;

    [NonSerialized()]
    public static Texture2D alpaka_walk_1;

    [NonSerialized()]
    public static Texture2D alpaka_walk_2;

    [NonSerialized()]
    public static Texture2D alpaka_attack_1;

    [NonSerialized()]
    public static Texture2D alpaka_attack_2;

    [NonSerialized()]
    public static Texture2D alpaka_damage;

    [NonSerialized()]
    public static Texture2D alpaka_mix;

    /// <summary>
    /// Preview frame of the following stage, set only by StartAlpakaNormal; StopAlpaka does not
    /// clear it.
    /// </summary>
    [NonSerialized()]
    public static Texture2D alpaka_next;

    /// <summary>
    /// Set by LoadAnother and cleared by UnLoadAnother, independently of the current player sprite
    /// set.
    /// </summary>
    [NonSerialized()]
    public static Texture2D alpaka_another;

    [NonSerialized()]
    public static Texture2D alpaka_escape_walk_1;

    [NonSerialized()]
    public static Texture2D alpaka_escape_walk_2;

    /// <summary>
    /// Stage-one frames loaded once by Init; StartAlpakaNormal and the book reuse them, so they
    /// stay referenced even after StopAlpaka runs.
    /// </summary>
    [NonSerialized()]
    public static Texture2D alpaka_food_stay_1;

    [NonSerialized()]
    public static Texture2D alpaka_food_stay_2;

    [NonSerialized()]
    public static Texture2D alpaka_food_walk_1;

    [NonSerialized()]
    public static Texture2D alpaka_food_walk_2;

    [NonSerialized()]
    public static Texture2D alpaka_food_damage;

    [NonSerialized()]
    public static Texture2D alpaka_food_down;

    /// <summary>
    /// Enemy sprite frames, filled by StartEnemyAlpaka and cleared by StopEnemyAlpaka.
    /// </summary>
    [NonSerialized()]
    public static Texture2D alpaka_enemy_stay_1;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_stay_2;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_walk_1;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_walk_2;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_attack_1;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_attack_2;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_down;

    [NonSerialized()]
    public static Texture2D alpaka_enemy_damage;
    /// <summary>
    /// Gauge textures loaded by Init; no method here releases them.
    /// </summary>
    [NonSerialized()]
    public static Texture2D energy_str;

    [NonSerialized()]
    public static Texture2D any_gauge_front;

    [NonSerialized()]
    public static Texture2D any_gauge_back;

    [NonSerialized()]
    public static Texture2D any_gauge;

    [NonSerialized()]
    public static Texture2D any_gauge_l;

    [NonSerialized()]
    public static Texture2D any_gauge_max;

    /// <summary>
    /// Fight gauges, loaded by StartEnemyFight and cleared by StopEnemyFight.
    /// </summary>
    [NonSerialized()]
    public static Texture2D power_str;

    [NonSerialized()]
    public static Texture2D power_gauge_front;

    [NonSerialized()]
    public static Texture2D power_gauge_max;

    [NonSerialized()]
    public static Texture2D enemy_str;

    [NonSerialized()]
    public static Texture2D enemy_gauge_front;

    [NonSerialized()]
    public static Texture2D enemy_gauge_max;
    /// <summary>
    /// Picture book textures; StartBook loads the frame parts, ChangeBookPage fills the per-page
    /// parts, and StopBook clears both.
    /// </summary>
    [NonSerialized()]
    public static Texture2D book_back;

    [NonSerialized()]
    public static Texture2D book_type;

    [NonSerialized()]
    public static Texture2D book_desc;

    [NonSerialized()]
    public static Texture2D book_desc_title;

    [NonSerialized()]
    public static Texture2D book_alpaka;

    [NonSerialized()]
    public static Texture2D book_current;

    [NonSerialized()]
    public static Texture2D book_class;

    [NonSerialized()]
    public static Texture2D book_class_rare;

    [NonSerialized()]
    public static Texture2D book_final;

    [NonSerialized()]
    public static Texture2D book_complete;

    [NonSerialized()]
    public static Texture2D book_turn;
    [NonSerialized()]
    public static Texture2D game_desc;

    [NonSerialized()]
    public static Texture2D query;

    /// <summary>
    /// Single slot shared by every StartEnding method, so loading one ending image releases
    /// whichever was shown before.
    /// </summary>
    [NonSerialized()]
    public static Texture2D ending;

    [NonSerialized()]
    public static Texture2D ending_back;

    [NonSerialized()]
    public static Texture2D ending_img;

    [NonSerialized()]
    public static Texture2D ending_per;
    /// <summary>
    /// Ten digit images indexed by digit value 0 to 9, filled by Init; num_w holds a second set
    /// from a different folder.
    /// </summary>
    [NonSerialized()]
    public static Texture2D[] num = new Texture2D[10];

    [NonSerialized()]
    public static Texture2D[] num_w = new Texture2D[10];

    /// <summary>
    /// Loads textures that are not tied to one phase; no release method here clears these fields,
    /// so they stay referenced for the session.
    /// </summary>
    public static void Init()
    {
        // The loop runs for i from 0 to 9 inclusive, matching both arrays' length of 10; for i = 3
        // the path is "img/a_number/num_3".
        for (int i = 0; i <= 9; i += 1)
        {
            // RuntimeServices.op_Addition concatenates a string with the value's text, and the
            // cast yields null when no texture exists at the path.
            num[i] = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/a_number/num_", i))));
            num_w[i] = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/a_number_w/num_", i))));
        }
        // Data.prefix is appended to the folder name before the slash, so each prefix value
        // selects its own button folder.
        back = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/back"))));
        tweet = ((Texture2D)(Resources.Load("img/twitter")));
        prev = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/prev"))));
        next = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/next"))));
        slash = ((Texture2D)(Resources.Load("img/a_number/slash")));
        alpaka_food_walk_1 = ((Texture2D)(Resources.Load("img/a_alpaka_1/alpaka_1_walk_1")));
        alpaka_food_walk_2 = ((Texture2D)(Resources.Load("img/a_alpaka_1/alpaka_1_walk_2")));
        // No separate stay image is loaded for stage one; the stay frame shares the first walk
        // texture.
        alpaka_food_stay_1 = alpaka_food_walk_1;
        alpaka_food_damage = ((Texture2D)(Resources.Load("img/a_alpaka_1/alpaka_1_damage")));
        alpaka_food_down = ((Texture2D)(Resources.Load("img/a_alpaka_1/alpaka_1_down")));
        energy_str = ((Texture2D)(Resources.Load("img/a_gauge/energy_str")));
        any_gauge_front = ((Texture2D)(Resources.Load("img/a_gauge/any_gauge_front")));
        any_gauge_back = ((Texture2D)(Resources.Load("img/a_gauge/any_gauge_back")));
        any_gauge = ((Texture2D)(Resources.Load("img/a_gauge/any_gauge")));
        any_gauge_l = ((Texture2D)(Resources.Load("img/a_gauge/any_gauge_l")));
        any_gauge_max = ((Texture2D)(Resources.Load("img/a_gauge/any_gauge_max")));
        icon_status = ((Texture2D)(Resources.Load("img/icon_status")));
        icon_retry = ((Texture2D)(Resources.Load("img/icon_retry")));
        mark_none = ((Texture2D)(Resources.Load("img/none")));
        // Here the prefix is appended to the file name itself rather than to a folder.
        ending_per = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/ending_per", Data.prefix))));
        ending_back = ((Texture2D)(Resources.Load("img/a_ending/ending_back")));
    }

    /// <summary>
    /// The old icon is dropped and unused assets are unloaded before the new one loads, so only one
    /// volume icon stays referenced. Data.YES selects the on icon; any other value selects the off
    /// icon.
    /// </summary>
    public static void ChangeVolume(int volume)
    {
        icon_volume = null;
        Resources.UnloadUnusedAssets();
        if (volume == Data.YES)
        {
            icon_volume = ((Texture2D)(Resources.Load("img/icon_vol_on")));
        }
        else
        {
            icon_volume = ((Texture2D)(Resources.Load("img/icon_vol_off")));
        }
    }

    /// <summary>
    /// Loaded on demand; no method here clears game_desc.
    /// </summary>
    public static void GameFirst()
    {
        game_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/game_desc", Data.prefix))));
    }

    /// <summary>
    /// Dispatches on Data.rare. The level argument is used only in the normal branch; the rare
    /// branch passes Data.rare_level instead.
    /// </summary>
    public static void StartAlpaka(int level)
    {
        if (Data.rare == Data.NO)
        {
            StartAlpakaNormal(Data.alpaka_type, level);
        }
        else
        {
            StartAlpakaRare(Data.rare_level);
        }
    }

    /// <summary>
    /// Both type and level arrive zero-based and are turned into one-based folder and file numbers.
    /// </summary>
    public static void StartAlpakaNormal(int type, int level)
    {
        string alpaka_pre;
       
        // Releasing the previous stage first keeps only one player sprite set referenced.
        StopAlpaka();
        level += 1;
        // Stage one has a single folder shared by both types, so type is ignored there. Example:
        // level 0 gives "img/a_alpaka_1/alpaka_1"; type 0 with level 2 gives level 3 and
        // "img/a_alpaka_1_3/alpaka_3".
        alpaka_pre = ((level == 1)
            ? RuntimeServices.op_Addition("img/a_alpaka_1/alpaka_", level)
            : RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_", (type + 1)), "_"), level), RuntimeServices.op_Addition("/alpaka_", level)));
        alpaka_stay_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_stay_1"))));
        alpaka_stay_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_stay_2"))));
        alpaka_attack_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_attack_1"))));
        alpaka_attack_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_attack_2"))));
        alpaka_damage = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_damage"))));
        alpaka_mix = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_mix"))));
        // Built from level + 1 after the increment, so type 0 with level index 2 loads
        // "img/a_alpaka_1_4/alpaka_4_stay_1".
        alpaka_next = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_", (type + 1)), "_"), (level + 1)), RuntimeServices.op_Addition("/alpaka_", (level + 1))), "_stay_1"))));
        // At stage one, alpaka_pre + "_walk_1" is the same path Init already loaded, so the
        // existing references are reused instead of loading again.
        if (level == 1)
        {
            alpaka_walk_1 = alpaka_food_walk_1;
            alpaka_walk_2 = alpaka_food_walk_2;
        }
        else
        {
            alpaka_walk_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_walk_1"))));
            alpaka_walk_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(alpaka_pre, "_walk_2"))));
        }
        // A missing stay asset makes Resources.Load return null. Only stay_1 is checked, and both
        // stay frames then fall back to the walk frames.
        if (alpaka_stay_1 == null)
        {
            alpaka_stay_1 = alpaka_walk_1;
            alpaka_stay_2 = alpaka_walk_2;
        }
    }

    /// <summary>
    /// Returns the texture without storing it in any field, so none of the release methods here
    /// clear it.
    /// </summary>
    public static Texture2D LoadAlpaka(string str)
    {
        return ((Texture2D)(Resources.Load(str)));
    }

    /// <summary>
    /// level is zero-based and becomes one-based; level index 1 builds
    /// "img/a_alpaka_rare_2/alpaka_rare_2_walk_1" and its sibling paths.
    /// </summary>
    public static void StartAlpakaRare(int level)
    {
        StopAlpaka();
        level += 1;
        alpaka_walk_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_walk_1"))));
        alpaka_walk_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_walk_2"))));
        alpaka_stay_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_stay_1"))));
        alpaka_stay_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_stay_2"))));
        // The rare attack asset has no frame suffix and fills alpaka_attack_1 only.
        // alpaka_attack_2 and alpaka_damage stay null after StopAlpaka, and alpaka_next is not
        // touched.
        alpaka_attack_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_attack"))));

        alpaka_mix = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", level), "/alpaka_rare_"), level), "_mix"))));
    }

    /// <summary>
    /// Loads the transform image and escape walk frames taken from the other type's stage-two
    /// folder: type 0 reads a_alpaka_2_2, and any other type reads a_alpaka_1_2.
    /// </summary>
    public static void LoadAnother()
    {
        alpaka_another = ((Texture2D)(Resources.Load("img/a_alpaka_1/alpaka_trans")));
        if (Data.alpaka_type == 0)
        {
            alpaka_escape_walk_1 = ((Texture2D)(Resources.Load("img/a_alpaka_2_2/alpaka_2_walk_1")));
            alpaka_escape_walk_2 = ((Texture2D)(Resources.Load("img/a_alpaka_2_2/alpaka_2_walk_2")));
        }
        else
        {
            alpaka_escape_walk_1 = ((Texture2D)(Resources.Load("img/a_alpaka_1_2/alpaka_2_walk_1")));
            alpaka_escape_walk_2 = ((Texture2D)(Resources.Load("img/a_alpaka_1_2/alpaka_2_walk_2")));
        }
    }

    /// <summary>
    /// Clears the three fields before unloading so those textures can actually be freed.
    /// </summary>
    public static void UnLoadAnother()
    {

        alpaka_another = null;
        alpaka_escape_walk_1 = null;
        alpaka_escape_walk_2 = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Nulls the eight current-player fields, then unloads. A texture still held by another field,
    /// such as alpaka_food_walk_1 or book_alpaka, stays loaded.
    /// </summary>
    public static void StopAlpaka()
    {

        alpaka_stay_1 = null;
        alpaka_stay_2 = null;
        alpaka_walk_1 = null;
        alpaka_walk_2 = null;
        alpaka_attack_1 = null;
        alpaka_attack_2 = null;
        alpaka_damage = null;
        alpaka_mix = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The enemy set always comes from stage seven of the type opposite the player: type 0 reads
    /// a_alpaka_2_7, and any other value reads a_alpaka_1_7.
    /// </summary>
    public static void StartEnemyAlpaka()
    {
        string pre;
       
        // Releasing first ensures that frames from an earlier enemy load are not kept alongside
        // the new ones.
        StopEnemyAlpaka();
        if (Data.alpaka_type == 0)
        {
            pre = "img/a_alpaka_2_7/alpaka_7";
        }
        else
        {
            pre = "img/a_alpaka_1_7/alpaka_7";
        }

        alpaka_enemy_stay_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_stay_1"))));
        alpaka_enemy_stay_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_stay_2"))));
        alpaka_enemy_walk_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_walk_1"))));
        alpaka_enemy_walk_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_walk_2"))));
        alpaka_enemy_attack_1 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_attack_1"))));
        alpaka_enemy_attack_2 = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_attack_2"))));
        alpaka_enemy_damage = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_damage"))));
        alpaka_enemy_down = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(pre, "_down"))));
        // Same fallback as the player set: if no enemy stay asset exists, both stay frames use the
        // walk frames.
        if (alpaka_enemy_stay_1 == null)
        {
            alpaka_enemy_stay_1 = alpaka_enemy_walk_1;
            alpaka_enemy_stay_2 = alpaka_enemy_walk_2;
        }
    }

    /// <summary>
    /// Nulls every enemy frame before unloading so the whole enemy set can be freed at once.
    /// </summary>
    public static void StopEnemyAlpaka()
    {
        alpaka_enemy_stay_1 = null;
        alpaka_enemy_stay_2 = null;
        alpaka_enemy_walk_1 = null;
        alpaka_enemy_walk_2 = null;
        alpaka_enemy_attack_1 = null;
        alpaka_enemy_attack_2 = null;
        alpaka_enemy_damage = null;
        alpaka_enemy_down = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the book frame, buttons and labels for the current prefix, then the type icon for the
    /// current Data state; page content is filled later by ChangeBookPage.
    /// </summary>
    public static void StartBook()
    {
        book_back = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_back"))));
        book_current = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_current"))));
        book_final = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_final"))));
        book_complete = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_complete"))));
        book_turn = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_turn"))));
        book_class_rare = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_rare_class"))));
        book_to = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/book_chg"))));
        ChangeBookType(Data.rare, Data.alpaka_type);
    }

    /// <summary>
    /// Releases the previous icon before loading. With rare equal to Data.NO, type 0 loads book_1
    /// and any other type loads book_2; any other rare value loads book_3 regardless of type.
    /// </summary>
    public static void ChangeBookType(int rare, int alpaka_type)
    {
        book_type = null;
        Resources.UnloadUnusedAssets();
        if (rare == Data.NO)
        {
            if (alpaka_type == 0)
            {
                book_type = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/book_1"))));
            }
            else
            {
                book_type = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/book_2"))));
            }
        }
        else
        {
            book_type = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_button", Data.prefix), "/book_3"))));
        }
    }

    /// <summary>
    /// After the page is filled, the type icon is refreshed from the same arguments, so it follows
    /// the book being browsed rather than Data's current state.
    /// </summary>
    public static void ChangeBookPage(int rare, int alpaka_type, int page)
    {
        if (rare == Data.NO)
        {
            ChangeBookPageNormal(alpaka_type, page);
        }
        else
        {
            ChangeBookPageRare(page);
        }
        ChangeBookType(rare, alpaka_type);
    }

    /// <summary>
    /// page uses the same zero-based numbering as Data.level; page_num is the one-based form used
    /// in file names.
    /// </summary>
    public static void ChangeBookPageNormal(int alpaka_type, int page)
    {
        string pre;
        int page_num;
       
        // All four page fields are released before loading the new page, so only one page's images
        // are held.
        book_desc = null;
        book_desc_title = null;
        book_alpaka = null;
        book_class = null;
        Resources.UnloadUnusedAssets();
        // Example: type 1 with page 3 gives folder "img/a_book_2" plus prefix, and the description
        // becomes ".../book_desc_4".
        pre = RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_", (alpaka_type + 1)), Data.prefix);
        page_num = page + 1;
        // Page 0 always reads its description from the first book folder, whatever the type,
        // matching the shared stage-one sprite below.
        if (page == 0)
        {
            book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_1", Data.prefix), "/book_desc_1"))));
        }
        else
        {
            book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(pre, "/book_desc_"), page_num))));
        }

        book_desc_title = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_back_spec"))));
        if (page == 0)
        {
            // Page 0 reuses the walk frame Init loaded instead of loading another copy.
            book_alpaka = alpaka_food_walk_1;
        }
        else if (alpaka_type == 0)
        {
            // When the page shows the stage the player is at now, outside rare mode, the already
            // loaded current frames are reused. Type 0 uses stay frames on pages 4 and 5, and walk
            // frames elsewhere.
            if (alpaka_type == Data.alpaka_type && page == Data.level && Data.rare != Data.YES)
            {
                switch (page)
                {
                    case 4:
                    case 5:
                        book_alpaka = alpaka_stay_1;
                        break;
                    default:
                        book_alpaka = alpaka_walk_1;
                        break;
                }
            }
            else
            {
                switch (page)
                {
                    case 4:
                    case 5:
                        // Example: page 4 gives page_num 5 and "img/a_alpaka_1_5/alpaka_5_stay_1".
                        book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_1_", page_num), "/alpaka_"), page_num), "_stay_1"))));
                        break;
                    default:
                        book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_1_", page_num), "/alpaka_"), page_num), "_walk_1"))));
                        break;
                }
            }
        }
        else if (alpaka_type == 1)
        {
            // Type 1 uses stay frames on pages 3 to 7 and walk frames elsewhere. Any type other
            // than 0 or 1 leaves book_alpaka null.
            if (alpaka_type == Data.alpaka_type && page == Data.level && Data.rare != Data.YES)
            {
                switch (page)
                {
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        book_alpaka = alpaka_stay_1;
                        break;
                    default:
                        book_alpaka = alpaka_walk_1;
                        break;
                }
            }
            else
            {
                switch (page)
                {
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_2_", page_num), "/alpaka_"), page_num), "_stay_1"))));
                        break;
                    default:
                        book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_2_", page_num), "/alpaka_"), page_num), "_walk_1"))));
                        break;
                }
            }
        }
        // The class image number comes from Data.LEVEL_CLASS indexed by type, then page, so both
        // must be within that table's bounds.
        book_class = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/a_book/class_", Data.LEVEL_CLASS[alpaka_type][page]))));
    }

    /// <summary>
    /// Fills a rare book page. Whether the stage is enabled decides between the full description
    /// and a condition page, and the current rare stage reuses the loaded player frames.
    /// </summary>
    public static void ChangeBookPageRare(int page)
    {
        string cond;
        int page_num;
       
        book_desc = null;
        book_desc_title = null;
        book_alpaka = null;
        book_class = null;
        Resources.UnloadUnusedAssets();
        page_num = page + 1;
        // cond stays empty for an enabled stage and becomes "_cond" otherwise; it is then used
        // both as a flag and as a file name suffix.
        cond = string.Empty;
        if (Data.rare_enabled[page] == Data.YES)
        {
            book_desc_title = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_back_spec"))));
        }
        else
        {
            book_desc_title = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book", Data.prefix), "/book_back_cond"))));
            cond = "_cond";
        }
        if (cond == string.Empty)
        {

            Debug.Log(page);

            // Enabled descriptions alternate folders: pages 0 and 2 read from a_book_1, pages 1
            // and 3 from a_book_2, using rare_1 for the first pair and rare_2 for the second. Any
            // other page leaves book_desc null.
            if (page == 0)
            {
                book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_1", Data.prefix), "/book_desc_rare_1"))));
            }
            else if (page == 1)
            {

                book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_2", Data.prefix), "/book_desc_rare_1"))));
            }
            else if (page == 2)
            {
                book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_1", Data.prefix), "/book_desc_rare_2"))));
            }
            else if (page == 3)
            {
                book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_2", Data.prefix), "/book_desc_rare_2"))));
            }
        }
        else if (page == 0 || page == 2)
        {
            book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_1", Data.prefix), "/book_desc_rare_1"), cond))));
        }
        else
        {
            book_desc = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_book_2", Data.prefix), "/book_desc_rare_1"), cond))));
        }
        // When this page is the active rare stage, the current player frames are reused: the walk
        // frame for page 0 and the stay frame otherwise, matching the loads below.
        if (Data.rare == Data.YES && page == Data.rare_level)
        {
            if (page == 0)
            {
                book_alpaka = alpaka_walk_1;
            }
            else
            {
                book_alpaka = alpaka_stay_1;
            }
        }
        else if (page == 0)
        {
            book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", page_num), "/alpaka_rare_"), page_num), "_walk_1"))));
        }
        else
        {
            // Example: page 2 gives page_num 3 and "img/a_alpaka_rare_3/alpaka_rare_3_stay_1".
            book_alpaka = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_alpaka_rare_", page_num), "/alpaka_rare_"), page_num), "_stay_1"))));
        }
        // The class image number comes from Data.LEVEL_CLASS_RARE indexed by page.
        book_class = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition("img/a_book/class_", Data.LEVEL_CLASS_RARE[page]))));
    }

    /// <summary>
    /// Clears the book frame and page fields before unloading. book_type is left set until
    /// ChangeBookType next replaces it.
    /// </summary>
    public static void StopBook()
    {
        book_back = null;
        book_desc = null;
        book_desc_title = null;
        book_current = null;
        book_alpaka = null;
        book_class = null;
        book_class_rare = null;
        book_final = null;
        book_complete = null;
        book_turn = null;
        book_to = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads both fight gauge sets; they stay referenced until StopEnemyFight runs.
    /// </summary>
    public static void StartEnemyFight()
    {
        power_str = ((Texture2D)(Resources.Load("img/a_gauge/power_str")));
        power_gauge_front = ((Texture2D)(Resources.Load("img/a_gauge/power_gauge_front")));
        power_gauge_max = ((Texture2D)(Resources.Load("img/a_gauge/power_gauge_max")));
        enemy_str = ((Texture2D)(Resources.Load("img/a_gauge/enemy_str")));
        enemy_gauge_front = ((Texture2D)(Resources.Load("img/a_gauge/enemy_gauge_front")));
        enemy_gauge_max = ((Texture2D)(Resources.Load("img/a_gauge/enemy_gauge_max")));
    }

    public static void StopEnemyFight()
    {
        power_str = null;
        power_gauge_front = null;
        power_gauge_max = null;
        enemy_str = null;
        enemy_gauge_front = null;
        enemy_gauge_max = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Each query loader first calls StopQuery, so the single query slot never keeps two prompts
    /// referenced.
    /// </summary>
    public static void StartFirstQuery()
    {
        StopQuery();
        query = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_query", Data.prefix), "/query_first"))));
    }

    public static void StartLastQuery()
    {
        StopQuery();
        query = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_query", Data.prefix), "/query_last"))));
    }

    public static void StartRetryQuery()
    {
        StopQuery();
        query = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_query", Data.prefix), "/query_retry"))));
    }

    public static void StopQuery()
    {
        query = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// ending_type is zero-based; 0 loads ".../ending_desc_1" from the prefixed ending folder.
    /// </summary>
    public static void StartEndingDesc(int ending_type)
    {
        StopEnding();
        ending_type += 1;
        ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending", Data.prefix), "/ending_desc_"), ending_type))));
    }

    /// <summary>
    /// Type 0 selects "_A_" and any other value selects "_B_". No prefix is used here: type 0 with
    /// page 0 loads "img/a_ending/alpaka_A_end_1".
    /// </summary>
    public static void StartEndingImg(int alpaka_type, int page)
    {
        StopEnding();
        string type;
       
        if (alpaka_type == 0)
        {
            type = "_A_";
        }
        else
        {
            type = "_B_";
        }

        ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending/alpaka", type), "end_"), (page + 1)))));
    }

    /// <summary>
    /// Page 1 loads ending_3 only when the first four entries of Data.ending_enabled all equal
    /// Data.YES, and ending_2 otherwise. Any other page loads ending_1, so Data.ending_enabled must
    /// have at least four entries.
    /// </summary>
    public static void StartEndingStr(int page)
    {
        StopEnding();
        if (page == 1)
        {
            if (Data.ending_enabled[0] == Data.YES && Data.ending_enabled[1] == Data.YES && Data.ending_enabled[2] == Data.YES && Data.ending_enabled[3] == Data.YES)
            {
                ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending", Data.prefix), "/ending_3"))));
            }
            else
            {
                ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending", Data.prefix), "/ending_2"))));
            }
        }
        else
        {
            ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending", Data.prefix), "/ending_1"))));
        }
    }

    /// <summary>
    /// Loads ending_4 from the prefixed ending folder, again replacing whatever the shared slot
    /// held.
    /// </summary>
    public static void StartEndingEnglishStr()
    {
        StopEnding();
        ending = ((Texture2D)(Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("img/a_ending", Data.prefix), "/ending_4"))));
    }

    /// <summary>
    /// Only the shared ending slot is cleared; ending_back and ending_per, loaded by Init, stay
    /// referenced.
    /// </summary>
    public static void StopEnding()
    {
        ending = null;
        Resources.UnloadUnusedAssets();
    }
}
