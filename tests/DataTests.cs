/*
 * Tests of saved data, score ranking and input, starting from the Title scene that Play.Start
 * opens over a data folder. A test that checks persistence keeps the folder Play.Start returns and
 * hands it to a second Play.Start, which loads it again. The input tests hold keys frame by frame
 * and read InputController's held, pressed, released and repeat states. The rebinding test also
 * runs the Example program as a separate process on the same folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class DataTests
{
	[Fact]
	public void ProgressScoresAndUnlocksSurviveARestart()
	{
		string data = Play.Start();
		Play.Frames(1);
		// Progress is written straight into SaveData to see that it is saved and read back.
		SaveData.data.scoreDifficult[1].clearStageNum = 4;
		SaveData.data.storyOpenArray[3] = true;
		// Stage 3 and challenge 2, set here, are what the new high score and the challenge score
		// are filed under, as the asserts after the reload show.
		GameManager.SetStaticData(3, 2);
		GameManager.Difficult = 1;
		// On an empty difficulty-1 table, 9000 takes the first row, and that row then gets the
		// name.
		Assert.Equal(0, SaveData.ScoreRankIn(9000));
		SaveData.data.scoreDifficult[1].scoreArray[0].name = "ABC";
		SaveData.ChallengeHiScore(1200);

		// Reusing the folder loads what the first start left in it.
		Play.Start(data);
		Assert.Equal(4, SaveData.data.scoreDifficult[1].clearStageNum);
		Assert.True(SaveData.data.storyOpenArray[3]);
		Assert.Equal(9000, SaveData.data.scoreDifficult[1].scoreArray[0].score);
		Assert.Equal(3, SaveData.data.scoreDifficult[1].scoreArray[0].stageNum);
		Assert.Equal("ABC", SaveData.data.scoreDifficult[1].scoreArray[0].name);
		Assert.Equal(1200, SaveData.data.challengeScoreArray[2]);
	}

	[Fact]
	public void AScoreRanksAboveTheFirstLowerRowOfItsOwnDifficulty()
	{
		Play.Start();
		var table = SaveData.data.scoreDifficult[0].scoreArray;
		// Fills the ten rows with 1000 down to 100 in steps of 100.
		for (int i = 0; i < table.Length; i++) table[i].score = 1000 - 100 * i;
		GameManager.Difficult = 0;

		// 650 goes in at row 4, below 700. Every row under it moves down one, so 100 falls off the
		// end.
		Assert.Equal(4, SaveData.ScoreRankIn(650));
		Assert.Equal(new[] { 1000, 900, 800, 700, 650, 600, 500, 400, 300, 200 }, table.Select(r => r.score));
		// 200 now equals the last row, and a score ranks only above a lower one, so both 200 and
		// 150 give -1.
		Assert.Equal(-1, SaveData.ScoreRankIn(200));
		Assert.Equal(-1, SaveData.ScoreRankIn(150));
		// Only the current difficulty's table changes.
		Assert.All(SaveData.data.scoreDifficult[1].scoreArray, r => Assert.Equal(0, r.score));
	}

	[Fact]
	public void InputIsHeldPressedReleasedAndRepeated()
	{
		Play.Start();
		Play.Frames(1, "downArrow", "z");
		Assert.Equal(-1, InputController.GetAxis(InputController.Axis.Vertical));
		// In the first frame the down arrow is held, the axis reads -1 as held, as just pressed
		// and as a repeat.
		Assert.Equal(-1, InputController.GetAxisDown(InputController.Axis.Vertical));
		Assert.Equal(-1, InputController.GetAxisRepeat(InputController.Axis.Vertical));
		Assert.True(InputController.GetButtonDown(InputController.Button.Shot));
		Play.Frames(1, "downArrow");
		// A second held frame gives no new press and no repeat yet.
		Assert.Equal(0, InputController.GetAxisDown(InputController.Axis.Vertical));
		Assert.Equal(0, InputController.GetAxisRepeat(InputController.Axis.Vertical));
		// With z let go, the button reads as released for that frame and no longer as held.
		Assert.True(InputController.GetButtonUp(InputController.Button.Shot));
		Assert.False(InputController.GetButton(InputController.Button.Shot));
		// The repeat starts 30 frames in and comes every 6.
		var repeats = Enumerable.Range(0, 40).Select(i => {
			Play.Frames(1, "downArrow");
			return InputController.GetAxisRepeat(InputController.Axis.Vertical);
		}).ToList();
		// Loop index i is held frame i + 3, so hits at 28 and 34 are the 31st and 37th frames: 30
		// and 36 frames after the first.
		Assert.Equal(new[] { 28, 34 }, repeats.Select((r, i) => (r, i)).Where(p => p.r == -1).Select(p => p.i));
		Play.Frames(1, "downArrow");
		Play.Frames(1);
		// One frame with no key brings the axis back to 0.
		Assert.Equal(0, InputController.GetAxis(InputController.Axis.Vertical));
	}

	[Fact]
	public void RebindingShotToBombsKeySwapsThemAndIsLoadedByTheNextStart()
	{
		string data = Play.Start();
		Play.Frames(1);
		// After this call, x held for eight frames becomes Shot's key, and Bomb takes z, Shot's
		// old key.
		InputController.Rebiding(InputController.BindingId.Shot);
		Play.Frames(1);
		Play.Frames(8, "x");
		Play.Frames(1);
		try {
			Play.Frames(1, "x");
			Assert.True(InputController.GetButton(InputController.Button.Shot));
			Assert.False(InputController.GetButton(InputController.Button.Bomb));
			Play.Frames(1, "z");
			Assert.True(InputController.GetButton(InputController.Button.Bomb));
			// The new binding is stored in PlayerPrefs under Rebinding.
			Assert.Contains("<Keyboard>/x", PlayerPrefs.GetString("Rebinding"));

			// A new process: after the title's logo, x opens the menu and pushes GAME START.
			string[] shown = Play.Example(data, "200", "5 x", "30", "5 x", "5");
			Assert.Contains(shown, l => l.EndsWith("text Row0: START"));
			// Escape cancels a rebinding and keeps the key.
			InputController.Rebiding(InputController.BindingId.Bomb);
			Play.Frames(1);
			Play.Frames(8, "escape");
			Play.Frames(1, "z");
			Assert.True(InputController.GetButton(InputController.Button.Bomb));
		} finally {
			// Puts the default keys back even if an assert fails, so later tests in this process
			// start from the defaults.
			InputController.DefaultKeybind();
		}
		Play.Frames(1, "z");
		Assert.True(InputController.GetButton(InputController.Button.Shot));
		// With the defaults back, the stored bindings list is empty.
		Assert.Equal("{\"bindings\":[]}", PlayerPrefs.GetString("Rebinding"));
	}
}
