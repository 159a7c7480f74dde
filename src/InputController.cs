/*
 * Wraps the Unity Input System behind a static API. Start creates the generated MyInput once,
 * restores binding overrides saved in PlayerPrefs, looks up the four actions and records gamepad
 * binding names, then sizes or clears the per-frame state lists. Update samples the move vector
 * into integer axis values with key-repeat timing, and each button action into held, pressed and
 * released flags; the Get methods only read those lists. Rebiding and DefaultKeybind change
 * bindings, refresh the names and save the overrides as JSON. Start must run before Update or any
 * getter, because they index lists that Start fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;


static public class InputController
{

	/// <summary>
	/// Used with RepeatStart in Update: the repeat value fires on the first held frame and then on
	/// held frames 31, 37, 43 and so on.
	/// </summary>
	static int RepeatFrame = 6;     // リピートの間隔(単位：フレーム)
	static int RepeatStart = 30;    // 押し続けた時にリピートを開始するフレーム数
	static string RebindingPrefsKey = "Rebinding";

	static public string[] DisplayName = {
		"UP"	,	//入力デバイスが十字ボタンやスティックであっても
		"DOWN"	,	//キーボード入力などに合わせてUP,DOWN,LEFT,RIGHTと表示させる。
		"LEFT"	,
		"RIGHT"	,
		"SHOT"	,
		"BOMB"	,
		"START"	,
	};

	/// <summary>
	/// 移動をAxis配列のごとにまとめる
	/// ボタンをButton配列のごとにまとめる
	/// </summary>
	private static ActionBindId[] actionBindId = {
		new ActionBindId(0, 1),
		new ActionBindId(0, 2),
		new ActionBindId(0, 3),
		new ActionBindId(0, 4),
		new ActionBindId(1, 0),
		new ActionBindId(2, 0),
		new ActionBindId(3, 0)
	};

	/// <summary>
	/// inputActionの各種情報を格納したクラス
	/// </summary>
	private class ActionBindId
	{
		public int actionId;	//InputActionの必要な情報
		public int bindId;		//バインド(キー)の必要な情報
		public ActionBindId(int actionId, int bindId)
		{
			this.actionId = actionId;
			this.bindId = bindId;
		}
	}

	/// <summary>
	/// Filled in the order of the actions array: 0 is Move, 1 Shot, 2 Bomb, 3 Start. Update reads
	/// Button i from entry i + 1, so that order must stay in step with the Button enum.
	/// </summary>
	static List<InputAction> inputActionList = new List<InputAction>();

	/// <summary>
	/// 上下左右の入力判定を格納するリスト
	/// </summary>
	static List<int>listAxis = new List<int>();
	static List<int>listAxisOld = new List<int>();
	/// <summary>
	/// Holds the axis value only on frames where a repeat fires, and 0 on all other frames.
	/// </summary>
	static List<int>listAxisRepeat = new List<int>();
	/// <summary>
	/// Counts the consecutive frames the axis has been non-zero, and drops back to 0 on release.
	/// </summary>
	static List<int>listAxisCount = new List<int>();

	/// <summary>
	/// ボタン入力判定を格納するリスト
	/// </summary>
	static List<bool>listButton = new List<bool>();
	static List<bool>listButtonTrigger = new List<bool>();
	static List<bool>listButtonRelease = new List<bool>();

	private static MyInput input;
	public static bool UpdateFlag = true;
	public static bool ResetDisplayFlag = false;
	public static List<string> BindingDisplayName = new List<string>();

	public static bool inputUpdateFlag = true;

    public static void Start()
    {
        if (input == null)
        {
			input = new MyInput();

			// Restores the overrides that Rebiding and DefaultKeybind save under
			// RebindingPrefsKey.
			input.asset.LoadBindingOverridesFromJson(PlayerPrefs.GetString(RebindingPrefsKey));
			input.Enable();

			for (int i = 0; i < actions.Length; i++)
			{
				inputActionList.Add(input.asset.FindAction(actions[i]));
			}

			for (int i = 0; i < inputActionList.Count; i++)
			{
				for (int j = 0; j < inputActionList[i].bindings.Count; j++)
				{
					// Only bindings in exactly this group string are listed, so BindingDisplayName
					// holds gamepad names in action then binding order, and UpdateDisplayName
					// overwrites them by the same count and order.
					if (inputActionList[i].bindings[j].groups == "Joystick;Gamepad")
					{
						BindingDisplayName.Add(inputActionList[i].bindings[j].ToDisplayString());
                    }
				}
			}
		}

		// The first call adds one entry per enum member. Later calls only zero the existing
		// entries, so calling Start again never grows the lists.
		if(listAxis.Count == 0)
		{
			for (int i = 0; i < (int)Axis.Max; i++)
			{
				listAxis.Add(0);
				listAxisOld.Add(0);
				listAxisRepeat.Add(0);
				listAxisCount.Add(0);

			}
			for (int i = 0; i < (int)Button.Max; i++)
			{
				listButton.Add(false);
				listButtonTrigger.Add(false);
				listButtonRelease.Add(false);

			}
		}
		else
		{
			for (int i = 0; i < listAxis.Count; i++)
			{
				listAxis[i] = 0;
				listAxisOld[i] = 0;
				listAxisRepeat[i] = 0;
				listAxisCount[i] = 0;

			}
			for (int i = 0; i < listButton.Count; i++)
			{
				listButton[i] = false;
				listButtonTrigger[i] = false;
				listButtonRelease[i] = false;
			}
		}

		UpdateFlag = true;
	}

	public static void Update()
	{
        if (UpdateFlag)
        {
            // Index 0 is x and index 1 is y, matching the Axis enum order Horizontal then
            // Vertical.
            float[] movement = {
            inputActionList[0].ReadValue<Vector2>().x,  //移動左右
			inputActionList[0].ReadValue<Vector2>().y,  //移動上下
		};
            for (int i = 0; i < listAxis.Count; i++)
            {
                listAxisOld[i] = listAxis[i];
                // The cast truncates toward zero, so 0.8 becomes 0 and -1.0 becomes -1. Only a
                // full-magnitude value registers as a direction.
                listAxis[i] = (int)movement[i];
                listAxisRepeat[i] = 0;
                if (listAxis[i] != 0)
                {
                    // リピート状態の判定
                    if ((listAxisCount[i] <= 0) ||
                        ((listAxisCount[i] >= RepeatStart) &&
                            ((listAxisCount[i] % RepeatFrame) == 0)))
                    {
                        listAxisRepeat[i] = listAxis[i];
                    }
                    ++listAxisCount[i];
                }
                else
                {
                    listAxisCount[i] = 0;
                }
            }

            for (int i = 0; i < listButton.Count; i++)
            {
                bool key = inputActionList[(i + 1)].ReadValue<float>() >= InputSystem.settings.defaultButtonPressPoint;
                // The XOR is true only when the state changed. Trigger is therefore set only on a
                // false-to-true frame, and release only on a true-to-false frame.
                listButtonTrigger[i] = (listButton[i] ^ key) && key;
                listButtonRelease[i] = (listButton[i] ^ key) && listButton[i];
                listButton[i] = key;

            }
		}
        else
        {
            // With UpdateFlag false, all state is zeroed every frame, so every getter reports
            // nothing pressed.
            for (int i = 0; i < listAxis.Count; i++)
            {
                listAxisOld[i] = 0;
                listAxis[i] = 0;
                listAxisRepeat[i] = 0;
                listAxisCount[i] = 0;
            }
            for (int i = 0; i < listButton.Count; i++)
            {
                listButton[i] = false;
                listButtonTrigger[i] = false;
                listButtonRelease[i] = false;
            }
        }
	}


    static public int GetAxisDown(Axis a)
    {
        // Non-zero only on the frame the value changes. For example, old 0 and new 1 gives 1, and
        // old -1 and new 1 gives 1.
        return listAxis[(int)a] == listAxisOld[(int)a]? 0 : listAxis[(int)a];
    }
    static public int GetAxis(Axis a)
    {
        return listAxis[(int)a];
    }
    static public int GetAxisRepeat(Axis a)
    {
        return listAxisRepeat[(int)a];
    }
    static public bool GetButton(Button b)
    {
        return listButton[(int)b];
    }
    static public bool GetButtonDown(Button b)
    {
        return listButtonTrigger[(int)b];
    }

    static public bool GetButtonUp(Button b)
    {
        return listButtonRelease[(int)b];
    }

	static public bool GetAnyKey()
    {
        // Checks all four actions, Move included.
        for (int i = 0; i < inputActionList.Count; i++)
        {
			if(inputActionList[i].IsPressed())
            {
				return true;
            }
        }

		return false;
    }

	static public bool IsEnable()
    {
		// Returns false while a rebinding is in progress, since Rebiding disables the asset until
		// it finishes or is cancelled.
		return input.asset.enabled;
    }

	static InputActionRebindingExtensions.RebindingOperation rebindOperation;

	static string[] actions = {
		"Move",
		"Shot",
		"Bomb",
		"Start",
	};

	static void CleanUp()
	{
		rebindOperation?.Dispose();
		rebindOperation = null;
	}

	/// <summary>
	/// Its order matches DisplayName and the actionBindId table, which Rebiding indexes with this
	/// value.
	/// </summary>
	public enum BindingId
    {
		Up,
		Down,
		Left,
		Right,
		Shot,
		Bomb,
		Start,
		Max,
    }

	public enum Axis
	{
		Horizontal,
		Vertical,
		Max,
	}

	public enum Button
    {
		Shot,
		Bomb,
		Start,
		Max,
    }

	static public void Rebiding(BindingId id)
    {
		// Example: BindingId.Left is 2, which picks actionBindId[2] = (0, 3), meaning binding 3 of
		// the Move action.
		int aid = actionBindId[(int)id].actionId;	//InputActionの情報
		int bid = actionBindId[(int)id].bindId;     //バインド(キー)の情報

		var oldBinding = inputActionList[aid].bindings[bid];

		inputUpdateFlag = false;
		// The action must be disabled while an interactive rebinding runs. Both the cancel and
		// complete callbacks enable it again.
		input.Disable();

		// After a match, it waits 0.1 s for a better candidate. Pressing Escape cancels, and the
		// binding stays unchanged.
		rebindOperation = inputActionList[aid].PerformInteractiveRebinding(bid)
			.OnMatchWaitForAnother(0.1f)
			.WithCancelingThrough("<Keyboard>/escape")
			.OnCancel(
				operation =>
				{
					ResetDisplayFlag = true;

					inputUpdateFlag = true;
					input.Enable();
					CleanUp();
				})
			.OnComplete(
				operation =>
				{
					// Finds the first other binding whose effective path now equals the new one
					// and gives it the old path, which swaps the two keys. Only that first
					// duplicate is changed.
					var swapped = false;
					for (int i = 0; i < inputActionList.Count; i++)
                    {
						for (int j = 0; j < inputActionList[i].bindings.Count; j++)
                        {
							if(inputActionList[i].bindings[j].id != inputActionList[aid].bindings[bid].id)
                            {
                                if (inputActionList[i].bindings[j].effectivePath == inputActionList[aid].bindings[bid].effectivePath)
                                {
                                    inputActionList[i].ApplyBindingOverride(j, oldBinding.effectivePath);
                                    swapped = true;
                                    break;
                                }
                            }
                        }
                        if(swapped)
                        {
							break;
                        }
                    }
					UpdateDisplayName();
                    // Saving after the swap means both changed overrides are stored together.
                    PlayerPrefs.SetString(RebindingPrefsKey, input.asset.SaveBindingOverridesAsJson());

					ResetDisplayFlag = true;

					inputUpdateFlag = true;
					input.Enable();
					CleanUp();
				});
        rebindOperation.Start();
    }

	static public void DefaultKeybind()
    {
		ResetDisplayFlag = true;

		// Removing every override returns all bindings to their defaults. The names are then
		// refreshed and the empty override set is saved.
		input.RemoveAllBindingOverrides();
		UpdateDisplayName();

		var json = input.asset.SaveBindingOverridesAsJson();

		PlayerPrefs.SetString(RebindingPrefsKey, json);
    }

	static private void UpdateDisplayName()
    {
		// Writes names by position using the same filter and order as Start, so it expects the
		// same count of gamepad bindings that Start added.
		var displayCount = 0;
		for (int i = 0; i < inputActionList.Count; i++)
		{
			for (int j = 0; j < inputActionList[i].bindings.Count; j++)
			{
				if (inputActionList[i].bindings[j].groups == "Joystick;Gamepad")
				{
                    BindingDisplayName[displayCount] = inputActionList[i].bindings[j].ToDisplayString();
					displayCount++;
				}
			}
		}
	}
}
