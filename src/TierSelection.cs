/*
 * Draws a level-selection screen with Unity's immediate-mode GUI: a fixed backdrop, text panels,
 * menu buttons and a paged horizontal strip of level buttons, one page per tier. Start lays out
 * every rectangle and builds the strip from ProfileManager.tier_data; the strip must be built
 * first, because the strip width and page width depend on the slot count and on the possibly
 * widened levels per page. Swipes on _swipe_button change the page index and target offset. Update
 * eases the scroll position toward that target. OnGUI uses that position, each level's lock state
 * and the current selection to draw the slots and pass the chosen level file to LevelPreLoader.
 */
using UnityEngine;
using System.Collections.Generic;

public class TierSelection : BaseGui
{
    /// <summary>
    /// Slots per strip page. generateSliderContent raises it to the largest tier's level count, and
    /// OnGUI derives tier and level numbers from it, so both must see the same value.
    /// </summary>
    public int _levels_per_tier = 6;

    /// <summary>
    /// Every layout rectangle is overwritten in Start, so Inspector values for them have no effect
    /// at run time.
    /// </summary>
    public Rect _map_rect;
    public Rect _top_bar_rect;
    public Rect _top_right_briefing_box_rect;
    public Rect _bottom_slider_bg_rect;

    public Rect _home_btn_rect;
    public Rect _get_full_ver_btn_rect;
    public Rect _game_play_btn_rect;

    public Rect _show_bus_detail_box_rect;

    public Rect _weather_01_rect;
    public Rect _weather_02_rect;
    public Rect _weather_03_rect;

    public Rect _slider_left_btn_rect;
    public Rect _slider_right_btn_rect;
    public Rect _selected_bus_rect;
    public Rect _slider_mask_rect;

    public Rect _tier_text_rect;
    public Rect _selected_bus_text_rect;
    public Rect _level_name_text_rect;
    public Rect _route_name_text_rect;
    public Rect _route_length_text_rect;
    public Rect _route_difficulty_text_rect;
    public Rect _level_task_text_rect;
    public Rect _level_briefing_text_rect;
    public Rect _total_score_text_rect;
    public Rect _level_score_text_rect;



    /// <summary>
    /// Base slot texture; its width and height set the size of every strip slot, the full strip
    /// width and the page width.
    /// </summary>
    public Texture2D _slider_btn;
    public Texture2D _slider_btn_rollover;
    public Texture2D _slider_btn_lock;
    public Texture2D _slider_btn_lock_rollover;

    public Texture2D _btn_lock;

    public Texture2D _slider_left_btn;
    public Texture2D _slider_right_btn;

    public Texture2D _map_texture;
    public Texture2D _top_bg_bar;
    public Texture2D _top_right_briefing_box;
    public Texture2D _show_bus_detail_box;
    public Texture2D _bottom_slider_bg;

    public Texture2D _home_btn;
    public Texture2D _home_btn_rollover;

    public Texture2D _get_full_ver_btn;
    public Texture2D _get_full_ver_btn_rollover;

    public Texture2D _game_play_btn;
    public Texture2D _game_play_btn_rollover;

    public Texture2D _weather_01;
    public Texture2D _weather_02;
    public Texture2D _weather_03;

    public Texture2D[] _weather_icons;

    /// <summary>
    /// Filled in Start with one slot per level position, replacing any Inspector contents;
    /// positions a shorter tier leaves unused stay null.
    /// </summary>
    public SliderButton[] _slider_content;
    /// <summary>
    /// Only swipes whose start point picks this object's GameObject move the strip.
    /// </summary>
    public Transform _swipe_button;

    /// <summary>
    /// True while the strip eases toward a new page; OnGUI ignores slot clicks until Update clears
    /// it.
    /// </summary>
    bool _slider_sliding;
    /// <summary>
    /// Width of one page of _levels_per_tier slots, in screen pixels; every scroll target is a
    /// multiple of it.
    /// </summary>
    float _slider_visible_width;
    Rect _slider_rect;
    /// <summary>
    /// Empty until a slot is clicked, then either the level file name or "locked"; the selected
    /// thumbnail is drawn only while it is non-empty.
    /// </summary>
    string _current_selected_level;
    Texture2D _selected_bus_tex;


    LevelPreLoader _level_loader;
    /// <summary>
    /// The slot clicked last, kept so the next click or swipe can clear its selection flag.
    /// </summary>
    SliderButton _prev_selected_slider_btn;

    /// <summary>
    /// Only x is used; Update moves it and OnGUI passes it to the scroll view each frame.
    /// </summary>
    Vector2 _scroll_position;
    float _target_x;
    /// <summary>
    /// Zero-based page index; OnGUI shows it as the tier number plus one.
    /// </summary>
    int _scroll_index;

    GUISkin _gui_skin;
    private void Start()
    {
        // MenuManager must be on the same GameObject; its skin is reassigned to GUI.skin at the
        // start of every OnGUI.
        _gui_skin = (GetComponent<MenuManager>()._game_skin);
        // Must run before the strip rectangles below are computed, because it sets the slot count
        // and may widen _levels_per_tier.
        generateSliderContent();
        _scroll_position = Vector2.zero;
        _current_selected_level = string.Empty;
        _level_loader = GetComponent<LevelPreLoader>();

        // Positions and sizes are given on a 1024 by 768 layout and multiplied by MenuManager's x
        // and y ratios to fit the screen.
        _map_rect = new Rect(0 * MenuManager.x_ratio, 0 * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 768 * MenuManager.y_ratio);
        _top_bar_rect = new Rect(0 * MenuManager.x_ratio, 0 * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 55 * MenuManager.y_ratio);
        _top_right_briefing_box_rect = new Rect(671.9733f * MenuManager.x_ratio, 73.7019f * MenuManager.y_ratio, 301 * MenuManager.x_ratio, 133 * MenuManager.y_ratio);
        _bottom_slider_bg_rect = new Rect(0f * MenuManager.x_ratio, 549.2689f * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 218 * MenuManager.y_ratio);

        _home_btn_rect = new Rect(16.01f * MenuManager.x_ratio, 8.428781f * MenuManager.y_ratio, 76 * MenuManager.x_ratio, 76 * MenuManager.y_ratio);
        _get_full_ver_btn_rect = new Rect(606.1f * MenuManager.x_ratio, 5.073247f * MenuManager.y_ratio, 150 * MenuManager.x_ratio, 38 * MenuManager.y_ratio);
        _game_play_btn_rect = new Rect(888.0753f * MenuManager.x_ratio, 473.0703f * MenuManager.y_ratio, 76 * MenuManager.x_ratio, 76 * MenuManager.y_ratio);

        _show_bus_detail_box_rect = new Rect(77.69287f * MenuManager.x_ratio, 68.50881f * MenuManager.y_ratio, 325 * MenuManager.x_ratio, 499 * MenuManager.y_ratio);

        _weather_01_rect = new Rect(686.4f * MenuManager.x_ratio, 54.20784f * MenuManager.y_ratio, 52 * MenuManager.x_ratio, 51 * MenuManager.y_ratio);
        _weather_02_rect = new Rect(740.6f * MenuManager.x_ratio, 54.20784f * MenuManager.y_ratio, 52 * MenuManager.x_ratio, 51 * MenuManager.y_ratio);
        _weather_03_rect = new Rect(793.7f * MenuManager.x_ratio, 54.20784f * MenuManager.y_ratio, 52 * MenuManager.x_ratio, 51 * MenuManager.y_ratio);

        _slider_left_btn_rect = new Rect(0 * MenuManager.x_ratio, 601 * MenuManager.y_ratio, 57 * MenuManager.x_ratio, 143 * MenuManager.y_ratio);
        _slider_right_btn_rect = new Rect(967 * MenuManager.x_ratio, 601 * MenuManager.y_ratio, 57 * MenuManager.x_ratio, 143 * MenuManager.y_ratio);
        _selected_bus_rect = new Rect(143.9f * MenuManager.x_ratio, 216.7f * MenuManager.y_ratio, 195 * MenuManager.x_ratio, 137 * MenuManager.y_ratio);
        _slider_mask_rect = new Rect(95.47f * MenuManager.x_ratio, 601.56f * MenuManager.y_ratio, 845.1f * MenuManager.x_ratio, 158 * MenuManager.y_ratio);

        _tier_text_rect = new Rect(451.1f * MenuManager.x_ratio, 557f * MenuManager.y_ratio, 124.6f * MenuManager.x_ratio, 26.7f * MenuManager.y_ratio);
        _selected_bus_text_rect = new Rect(124.1f * MenuManager.x_ratio, 79.83f * MenuManager.y_ratio, 239.9f * MenuManager.x_ratio, 31.05f * MenuManager.y_ratio);
        _level_name_text_rect = new Rect(136.5f * MenuManager.x_ratio, 150.26f * MenuManager.y_ratio, 209.7f * MenuManager.x_ratio, 31f * MenuManager.y_ratio);
        _route_name_text_rect = new Rect(125.52f * MenuManager.x_ratio, 408.94f * MenuManager.y_ratio, 229 * MenuManager.x_ratio, 31 * MenuManager.y_ratio);
        _route_length_text_rect = new Rect(93.2f * MenuManager.x_ratio, 483.66f * MenuManager.y_ratio, 67.2f * MenuManager.x_ratio, 31 * MenuManager.y_ratio);
        _route_difficulty_text_rect = new Rect(92.26f * MenuManager.x_ratio, 521.43f * MenuManager.y_ratio, 66.6f * MenuManager.x_ratio, 31 * MenuManager.y_ratio);
        _level_task_text_rect = new Rect(679.4f * MenuManager.x_ratio,105.39f * MenuManager.y_ratio,290.7f * MenuManager.x_ratio,31f * MenuManager.y_ratio);
        _level_briefing_text_rect = new Rect(671.9f * MenuManager.x_ratio, 123.98f * MenuManager.y_ratio, 284.8f * MenuManager.x_ratio, 64.6f * MenuManager.y_ratio);
        _total_score_text_rect = new Rect(808.7f * MenuManager.x_ratio, 7.5f * MenuManager.y_ratio, 87.6f * MenuManager.x_ratio, 31f * MenuManager.y_ratio);
        _level_score_text_rect = new Rect(887.34f * MenuManager.x_ratio, 8.63f * MenuManager.y_ratio, 82.2f * MenuManager.x_ratio, 31f * MenuManager.y_ratio);


        // The strip spans every slot, e.g. 18 slots of a 140-pixel button at ratio 1 give 2520
        // pixels.
        _slider_rect = new Rect(0 * MenuManager.x_ratio, 0 * MenuManager.y_ratio, _slider_content.Length * _slider_btn.width * MenuManager.x_ratio, 158 * MenuManager.y_ratio);
        // With 6 slots of 140 pixels a page is 840 wide, so page index 2 scrolls to x = 1680.
        _slider_visible_width = (_slider_btn.width * _levels_per_tier) * MenuManager.x_ratio;
    }

    void Update()
    {
        // Each frame closes deltaTime times 2 of the remaining gap, e.g. a 600-pixel gap at 0.02 s
        // per frame shrinks by 24 pixels; within 1 pixel the motion stops without snapping and the
        // sliding flag is cleared.
        if (Mathf.Abs(_target_x - _scroll_position.x) > 1)
            _scroll_position.x += Time.deltaTime * 20 * ((_target_x - _scroll_position.x) / 10);
        else
        {
            if (_slider_sliding)
                _slider_sliding = false;
        }

    }

    private void OnEnable()
    {
        // Start listening to the events of interest
        Debug.Log("Registering finger gesture events from C# script");
        // The event is static, so this subscription is paired with removal in OnDisable to stop it
        // calling this component while disabled or after it is destroyed.
        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
    }

    private void OnDisable()
    {
        // Stop listening to the events

        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
    }
    void OnGUI()
    {
        Vector2 mouse_pos = Input.mousePosition;
        // Input.mousePosition counts y from the bottom, while GUI rectangles count from the top,
        // so y is flipped before hit tests against the rectangles.
        mouse_pos.y = MenuManager.screen_size.height - mouse_pos.y;
        GUI.skin = _gui_skin;
        // Clearing the button backgrounds leaves only the textures from mouseEventTexture visible;
        // these changes are made on the skin object held by MenuManager and are not undone here.
        GUI.skin.button.normal.background = null;
        GUI.skin.button.hover.background = null;
        GUI.skin.button.active.background = null;
        GUI.BeginGroup(MenuManager.screen_size);
        {
            GUI.DrawTexture(_map_rect, _map_texture);
            GUI.DrawTexture(_top_bar_rect, _top_bg_bar);
            GUI.DrawTexture(_top_right_briefing_box_rect, _top_right_briefing_box);
            GUI.DrawTexture(_bottom_slider_bg_rect, _bottom_slider_bg);
            GUI.DrawTexture(_slider_left_btn_rect, _slider_left_btn);
            GUI.DrawTexture(_slider_right_btn_rect, _slider_right_btn);
            GUI.DrawTexture(_show_bus_detail_box_rect, _show_bus_detail_box);


            //labels
            GUI.skin.settings.cursorFlashSpeed = 0;
            // Hides the caret and selection highlight in the editable score fields drawn inside
            // the strip.
            GUI.skin.settings.cursorColor = new Color(0, 0, 0, 0);
            GUI.skin.settings.selectionColor = new Color(0, 0, 0, 0);

            // The label style is saved, changed for the white task line, then restored, so the
            // plain labels further down draw with the skin's own label look.
            Texture2D label_bg = GUI.skin.label.normal.background;
            Color label_color = GUI.skin.label.normal.textColor;
            Font label_font = GUI.skin.label.font;

            GUI.skin.label.font = GUI.skin.font;
            GUI.skin.label.normal.background = null;
            GUI.skin.label.normal.textColor = Color.white;



            GUI.Label(_level_task_text_rect, "your task - be awesome!!");





            GUI.skin.label.normal.textColor = label_color;
            GUI.skin.label.font = label_font;
            GUI.skin.label.normal.background = label_bg;

            // The textField style is set to black text with no background while labels that name
            // the "TextField" style are drawn, then restored before the strip's score fields.
            Texture2D text_field_bg = GUI.skin.textField.normal.background;
            Color text_field_color = GUI.skin.textField.normal.textColor;

            GUI.skin.textField.normal.background = null;
            GUI.skin.textField.normal.textColor = Color.black;


            // _scroll_index is zero-based, so the first page reads as Tier 1.
            GUI.Label(_tier_text_rect, "Tier " + (_scroll_index + 1));
            GUI.Label(_selected_bus_text_rect, "NIVA");
            GUI.Label(_level_name_text_rect, "between skyscrapper","TextField");
            GUI.Label(_route_name_text_rect, "Route 532");
            GUI.Label(_route_length_text_rect, "Length", "TextField");
            GUI.Label(_route_difficulty_text_rect, "Diffculty", "TextField");
            GUI.Label(_level_briefing_text_rect, "this is were the level's task and description will go.", "TextArea");
            GUI.Label(_total_score_text_rect, "Total Score : ", "TextField");
            GUI.Label(_level_score_text_rect, "0000000", "TextField");


            GUI.skin.textField.normal.background = text_field_bg;
            GUI.skin.textField.normal.textColor = text_field_color;


            if (_current_selected_level.Length > 0)
            {
                GUI.DrawTexture(_selected_bus_rect, _selected_bus_tex, ScaleMode.StretchToFill);
            }

            GUI.DrawTexture(_weather_01_rect, _weather_01);
            GUI.DrawTexture(_weather_02_rect, _weather_02);
            GUI.DrawTexture(_weather_03_rect, _weather_03);

            //menu buttons

            if (GUI.Button(_home_btn_rect, MenuManager.mouseEventTexture(_home_btn, _home_btn_rollover, _home_btn_rect, mouse_pos, false)))
            {

                GetComponent<MenuManager>()._current_state = STATE.MAIN_MENU;
            }

            if (GUI.Button(_get_full_ver_btn_rect, MenuManager.mouseEventTexture(_get_full_ver_btn, _get_full_ver_btn_rollover, _get_full_ver_btn_rect, mouse_pos, false)))
            {
                Debug.Log("buy full version. needs to be implmeneted");
            }

            if (GUI.Button(_game_play_btn_rect, MenuManager.mouseEventTexture(_game_play_btn, _game_play_btn_rollover, _game_play_btn_rect, mouse_pos, false)))
            {
                // Play only switches state when a level file is queued; clicking a locked slot
                // empties the queue, so Play then does nothing.
                if (_level_loader._level_to_load.Length > 0)
                    GetComponent<MenuManager>()._current_state = STATE.LOAD_LEVEL;
            }

            // The mask is the visible window and _slider_rect the whole strip; the returned
            // position is discarded, so the strip only scrolls through Update after swipes.
            GUI.BeginScrollView(_slider_mask_rect, _scroll_position, _slider_rect);

            GUI.BeginGroup(_slider_rect);
            {
                for(int i = 0; i < _slider_content.Length; i++)
                {
                    // A tier with fewer levels than a page leaves empty slots, drawn as no button.
                    if (_slider_content[i] == null)
                        continue;
                    // Slot i sits i base widths along the strip; skipping null slots before
                    // BeginGroup keeps every BeginGroup paired with its EndGroup.
                    Rect element_rect = new Rect(i * _slider_btn.width * MenuManager.x_ratio, 0, _slider_btn.width * MenuManager.x_ratio, _slider_btn.height * MenuManager.y_ratio);

                    GUI.BeginGroup(element_rect);
                    {


                        SliderButton _elem_content = _slider_content[i];

                        bool selected = _elem_content._is_selected;


                        Rect element_button_rect;
                        if(selected)
                        {
                            // A selected slot takes the rollover texture's size, which can differ
                            // from the base button's.
                            element_button_rect = new Rect(0, 0, _slider_btn_rollover.width * MenuManager.x_ratio, _slider_btn_rollover.height * MenuManager.y_ratio);
                        }
                        else
                        {
                            element_button_rect = new Rect(0, 0, _slider_btn.width * MenuManager.x_ratio, _slider_btn.height * MenuManager.y_ratio);
                        }

                        Texture2D tex = _elem_content._content;
                        // The thumbnail is inset 20 pixels from the left and top, leaving 20 on
                        // the right and 40 below.
                        Rect thumbnail_rect = new Rect(20 * MenuManager.x_ratio, 20 * MenuManager.y_ratio, (_slider_btn.width - 40) * MenuManager.x_ratio, (_slider_btn.height - 60) * MenuManager.y_ratio);

                        Texture2D _current_button;
                        Texture2D _current_rollover;

                        // Integer division gives the zero-based page, e.g. i = 7 with 6 per page
                        // gives tier 2 and level 2, matching the slot layout built in
                        // generateSliderContent.
                        int tier = Mathf.CeilToInt(i / _levels_per_tier) + 1; //+1 because tiers in this level start from 1
                        int level = i % _levels_per_tier + 1; // +1 because levels in this level start from 1
                        LevelInfo levelInfo = ProfileManager.getLevelData(tier.ToString(), level.ToString());

                        // Only the string "0" counts as unlocked; any other value gets the lock
                        // textures.
                        if (levelInfo.locked == "0")
                        {
                            _current_button = _slider_btn;
                            _current_rollover = _slider_btn_rollover;
                        }
                        else
                        {
                            _current_button = _slider_btn_lock;
                            _current_rollover = _slider_btn_lock_rollover;
                        }

                        // GUI.Button runs before the sliding check, so a click during a slide is
                        // still consumed, just ignored. The mouse is moved into the strip's
                        // coordinates, where element_rect lies.
                        if (GUI.Button(element_button_rect, MenuManager.mouseEventTexture(_current_button, _current_rollover, element_rect, mouse_pos + _scroll_position - new Vector2(_slider_mask_rect.x, _slider_mask_rect.y), selected)) && !_slider_sliding)
                        {
                            // Keeps a single selection by clearing the last clicked slot before
                            // marking this one.
                            if (_prev_selected_slider_btn != null)
                                _prev_selected_slider_btn._is_selected = false;
                            _slider_content[i]._is_selected = true;
                            _prev_selected_slider_btn = _elem_content;

                            if (levelInfo.locked == "0")
                            {
                                _current_selected_level = levelInfo.level_file;
                                _level_loader._level_to_load = _current_selected_level;
                                _selected_bus_tex = tex;
                            }
                            else
                            {
                                // A locked slot is still selected and shows its thumbnail, but
                                // "locked" is stored and the loader's file is emptied so Play
                                // refuses it.
                                _current_selected_level = "locked";
                                _level_loader._level_to_load = string.Empty;
                                _selected_bus_tex = tex;
                            }

                        }

                        GUI.DrawTexture(thumbnail_rect, tex, ScaleMode.StretchToFill);
                        // Only the exact value "1" draws the lock icon.
                        if (levelInfo.locked == "1")
                        {
                            // Centers the scaled lock icon on the button, whose width and height
                            // are already scaled.
                            Rect lock_icon_rect = new Rect(element_button_rect.width / 2 - _btn_lock.width / 2 * MenuManager.x_ratio, element_button_rect.height / 2 - _btn_lock.height / 2 * MenuManager.y_ratio, _btn_lock.width * MenuManager.x_ratio, _btn_lock.height * MenuManager.y_ratio);
                            GUI.DrawTexture(lock_icon_rect, _btn_lock);
                        }

                        Rect score_rect = new Rect(25f * MenuManager.x_ratio, 103.95f * MenuManager.y_ratio, 88.9f * MenuManager.x_ratio, 20f * MenuManager.y_ratio);

                        // The returned text is discarded, so edits never last past the frame.
                        GUI.TextField(score_rect, "0000000");

                    }
                    GUI.EndGroup();
                }
            }
            GUI.EndGroup();
            // Groups and the scroll view close in reverse order of opening, as Unity's GUI
            // requires.
            GUI.EndScrollView();

        }
        GUI.EndGroup();
    }

    void generateSliderContent()
    {
        // One page of _levels_per_tier slots per tier, widened to the tier with the most levels;
        // slots a tier with fewer levels leaves stay null.
        foreach (LevelInfo[] levels in ProfileManager.tier_data.Values)
            if (levels.Length > _levels_per_tier)
                _levels_per_tier = levels.Length;
        // E.g. 3 tiers with at most 6 levels give 18 slots.
        _slider_content = new SliderButton[ProfileManager.tier_data.Count * _levels_per_tier];

        foreach (KeyValuePair<string, LevelInfo[]> tier in ProfileManager.tier_data)
        {
            LevelInfo[] level_info = tier.Value;
            // Keys must parse as integers from 1 to the tier count; int.Parse throws on other
            // text, and a larger key would index past the array.
            int _tier = (int.Parse(tier.Key));

            // Each tier starts on its own page, e.g. tier "2" with 6 levels per page fills slots 6
            // to 11.
            int first_index = (_tier - 1) * _levels_per_tier; //the index into array, -1 so things start from zero

            for (int i = 0; i < level_info.Length; i++)
            {
                LevelInfo _info = level_info[i];

                // Resources.Load returns null when no asset exists at the path, leaving that
                // slot's thumbnail empty.
                Texture2D _thumbnail = ((Texture2D)Resources.Load("BusThumbnails/" + _info.thumbnail, typeof(Texture2D)));
                var _button = new SliderButton();
                _button._content = _thumbnail;

                _slider_content[first_index] = _button;

                first_index++;

            }
        }
    }

    //simple slide finger swipe
    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        // Swipes are matched by the object under their start point, not their end point.
        GameObject target = MenuManager.PickObject(startPos);

        if (target == _swipe_button.gameObject)
        {
            // A left swipe pulls the strip left to show the next page.
            if (direction == FingerGestures.SwipeDirection.Left)
            {
                // E.g. 18 slots over 6-slot pages give 3 pages, so left swipes stop at index 2.
                int _page_count = Mathf.CeilToInt(_slider_rect.width / _slider_visible_width);

                if (_scroll_index < _page_count - 1)
                {
                    _scroll_index++;
                    _target_x = _scroll_index * _slider_visible_width;
                    // Blocks slot clicks in OnGUI until Update has nearly reached the new target.
                    _slider_sliding = true;

                    // Only the flag is cleared; _prev_selected_slider_btn, the chosen level and
                    // the loader's file keep their values.
                    if (_prev_selected_slider_btn != null)
                        _prev_selected_slider_btn._is_selected = false;
                }
            }
            else if (direction == FingerGestures.SwipeDirection.Right)
            {
                // Index 0 is the first page, so right swipes there are ignored.
                if (_scroll_index > 0)
                {
                    _scroll_index--;
                    _target_x = _scroll_index * _slider_visible_width;
                    _slider_sliding = true;

                    if (_prev_selected_slider_btn != null)
                        _prev_selected_slider_btn._is_selected = false;
                }

            }


        }
    }

}
