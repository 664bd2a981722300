/*
 * Binds left, down and right actions to configurable keys, saves them through FileBasedPrefs and
 * shows each key's label on a TextMesh. Start loads the saved keys, sets the labels and subscribes
 * to each KeyConfigButton so a new choice is saved, relabelled and checked against the defaults.
 * Each frame Update writes key, pause and mouse-button state into inputData, then, while a level
 * is running, calls the matching GameLevel moves and toggles pause through GameUI.
 */
using UnityEngine;

public class GameInput : MonoBehaviour {
    public GameUI gameUI;
    public GameLevel gameLevel;

    public KeyCode _leftKey = KeyCode.A;
    /// <summary>
    /// Set-only property: assigning it also refreshes the label, so reads go through _leftKey.
    /// </summary>
    public KeyCode leftKey {
        set {
            _leftKey = value;
            SetKeyText(_leftKey, leftKeyText);
        }
    }

    public KeyConfigButton leftKeyConfig;
    public TextMesh leftKeyText;

    public KeyCode _downKey = KeyCode.S;
    public KeyCode downKey {
        set {
            _downKey = value;
            SetKeyText(_downKey, downKeyText);
        }
    }

    public KeyConfigButton downKeyConfig;
    public TextMesh downKeyText;

    public KeyCode _rightKey = KeyCode.D;
    public KeyCode rightKey {
        set {
            _rightKey = value;
            SetKeyText(_rightKey, rightKeyText);
        }
    }

    public KeyConfigButton rightKeyConfig;
    public TextMesh rightKeyText;

    public GameObject resetButton;

    /// <summary>
    /// Each call saves the default key, updates its label and re-evaluates the reset button, which
    /// ends hidden.
    /// </summary>
    public void ResetKeyConfig () {
        ConfigLeftKey((int) KeyCode.A);
        ConfigRightKey((int) KeyCode.D);
        ConfigDownKey((int) KeyCode.S);
    }

    // Start is called before the first frame update
    void Start() {
        // A saved value wins; otherwise the serialized field's current value is kept and written
        // back through the setter so the label is filled.
        leftKey = (KeyCode) FileBasedPrefs.GetInt("Input.Left", (int) _leftKey);
        downKey = (KeyCode) FileBasedPrefs.GetInt("Input.Down", (int) _downKey);
        rightKey = (KeyCode) FileBasedPrefs.GetInt("Input.Right", (int) _rightKey);

        // Registered after loading, so later button events overwrite the values just read.
        leftKeyConfig._onConfig.AddListener(ConfigLeftKey);
        downKeyConfig._onConfig.AddListener(ConfigDownKey);
        rightKeyConfig._onConfig.AddListener(ConfigRightKey);

        CheckResetButton();
    }

    void SetKeyText (KeyCode key, TextMesh text) {
        var s = GetKeyName(key);
        text.text = s;
        // Shrinks text as the name grows: length 1 gives 104, length 4 gives t = 0.5 and so 67,
        // and length 7 or more gives 30.
        text.fontSize = (int) Mathf.Lerp(104, 30, Mathf.InverseLerp(1, 7, s.Length));
    }

    bool IsDefaultKeyConfig () {
        return _leftKey == KeyCode.A && _downKey == KeyCode.S && _rightKey == KeyCode.D;
    }

    void CheckResetButton () {
        // The reset button is visible only while at least one key differs from A/S/D.
        resetButton.SetActive(!IsDefaultKeyConfig());
    }

    public void ConfigLeftKey(int key) {
        FileBasedPrefs.SetInt("Input.Left", key);
        leftKey = (KeyCode) key;
        CheckResetButton();
    }

    public void ConfigRightKey(int key) {
        FileBasedPrefs.SetInt("Input.Right", key);
        rightKey = (KeyCode) key;
        CheckResetButton();
    }

    public void ConfigDownKey(int key) {
        FileBasedPrefs.SetInt("Input.Down", key);
        downKey = (KeyCode) key;
        CheckResetButton();
    }

    /// <summary>
    /// Exact names are checked first, so "LeftArrow" maps to its own label before the generic
    /// "Left" prefix rule can apply.
    /// </summary>
    private string GetKeyName(KeyCode key) {
        var s = key.ToString();
        print(s);
        switch (s) {
            case "UpArrow":
                return "上";
            case "DownArrow":
                return "下";
            case "LeftArrow":
                return "左";
            case "RightArrow":
                return "右";
            case "Return":
                return "回车";
            case "Space":
                return "空格";
        }
        if (s.StartsWith("Left")) {
            return "左" + s.Substring("Left".Length);
        }
        if (s.StartsWith("Right")) {
            return "右" + s.Substring("Right".Length);
        }
        if (s.StartsWith("Alpha")) {
            return s.Substring("Alpha".Length);
        }
        if (s.StartsWith("Mouse")) {
            return "鼠标键" + s.Substring("Mouse".Length);
        }
        if (s.StartsWith("JoystickButton")) {
            return "手柄按键" + s.Substring("JoystickButton".Length);
        }
        if (s.StartsWith("Joystick")) {
            // For names such as "Joystick1Button3" this keeps the single digit after "Joystick"
            // and the text after "Joystick0Button", which has the same length as
            // "Joystick1Button".
            return "手柄" + s.Substring("Joystick".Length, 1) + "按键" + s.Substring("Joystick0Button".Length);
        }
        // Any other key falls back to its enum name.
        return s;
    }

    /// <summary>
    /// Guards the key tip so GameUI hides it only on the first move.
    /// </summary>
    bool _hasTurnOffTip = false;
    void TurnOffTip () {
        if (!_hasTurnOffTip) {
            gameUI.TurnOffKeyTip();
            _hasTurnOffTip = true;
        }
    }

    public GameInputData inputData;

    public static Vector2 Screen2World (Vector2 position) {
        return Camera.main.ScreenToWorldPoint(position);
    }

    /// <summary>
    /// touchedStart is true for just the frame the button goes down; while held, touchedOffset is
    /// the world-space drag from the start point.
    /// </summary>
    void UpdateTouch () {
        var mousePosition = Input.mousePosition;
        inputData.touchedStart = false;
        if (inputData.touched) {
            if (!Input.GetMouseButton(0)) {
                inputData.touched = false;
            } else {
                inputData.touchedOffset = Screen2World(mousePosition) - inputData.touchedStartPosition;
            }
        } else {
            if (Input.GetMouseButton(0)) {
                inputData.touchedStartPosition = Screen2World(mousePosition);
                inputData.touched = true;
                inputData.touchedStart = true;
            }
        }
    }

    // Update is called once per frame
    void Update () {
        if (inputData != null) {
            inputData.left = false;
            inputData.right = false;
            // Pressing left and right in the same frame cancels both.
            if (Input.GetKeyDown(_leftKey) && Input.GetKeyDown(_rightKey)) {} else {
                if (Input.GetKeyDown(_leftKey)) {
                    inputData.left = true;
                } else if (Input.GetKeyDown(_rightKey)) {
                    inputData.right = true;
                }
            }
            // down latches true on press and stays true until the release frame.
            if (Input.GetKeyDown(_downKey)) {
                inputData.down = true;
            } else if (Input.GetKeyUp(_downKey)) {
                inputData.down = false;
            }
            // pause is true only on the frame Escape is released.
            inputData.pause = false;
            if (Input.GetKeyUp(KeyCode.Escape)) {
                inputData.pause = true;
            }
            UpdateTouch();
        }

        // Gameplay input is ignored before the game starts and after it ends, though inputData is
        // still updated above.
        if (!gameLevel.isGameStart) {
            return;
        }
        if (gameLevel.isGameOver) {
            return;
        }
        if (!gameLevel.isPause) {

            // Same cancellation as above, so a simultaneous left and right press neither moves nor
            // clears the tip.
            if (Input.GetKeyDown(_leftKey) && Input.GetKeyDown(_rightKey)) {} else {
            if (Input.GetKeyDown(_leftKey)) {
                gameLevel.MoveLeft();
                TurnOffTip();
            }

            if (Input.GetKeyDown(_rightKey)) {
                gameLevel.MoveRight();
                TurnOffTip();
            }
            }

            if (Input.GetKeyDown(_downKey)) {
                gameLevel.SpeedUpFall();
            }

            // Checked outside the pause guard's key-down branch but still inside it, so a release
            // during pause never reaches SpeedUpFallRelease.
            if (Input.GetKeyUp(_downKey)) {
                gameLevel.SpeedUpFallRelease();
            }
        }

        // Escape works while paused, since this check sits outside the isPause guard.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (gameLevel.isPause) {
                gameUI.OnContinue();
            } else {
                gameUI.OnPause();
            }
        }
    }
}
