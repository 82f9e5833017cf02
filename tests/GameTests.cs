using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// the scripts keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, played with the example's own commands on the scene it builds.
public class GameTests
{
	// every static of the game's scripts and the engine's stand-in as at a first start, read before anything ran
	static readonly List<(FieldInfo field, object value)> firstStart = typeof(MenuHandlerScript).Assembly.GetTypes()
		.Where(type => !type.IsGenericTypeDefinition)
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.Select(field => (field, field.GetValue(null)))
		.ToList();

	public GameTests()
	{
		foreach (var (field, value) in firstStart)
		{
			field.SetValue(null, value);
			if (value != null && value.GetType().Namespace == "System.Collections.Generic")
				value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
		}
		Host.Load();
	}

	static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Host.Do(command);
	}

	// an active one first, as `show` does
	static GameObject Get(string name) { return GameObject.Find(name) ?? Engine.Scene.First(g => g.name == name); }
	static string Text(string name) { return Get(name).GetComponent<UILabel>().text; }
	static float Bar() { return Get("ProgressBar").GetComponent<UISlider>().sliderValue; }
	static float Torque(GameObject car, string wheel) { return car.transform.FindChild(wheel).GetComponent<WheelCollider>().motorTorque; }
	static bool ColliderOn(string name) { return Get(name).GetComponent<BoxCollider>().enabled; }

	// the billing stand-in answers unpaid; here the test itself answers with a payment
	static void BecomePro()
	{
		Do("click GoProBtn", "click Yes");
		GoogleIAB.isSuccessUpdate = true;
		GoogleIAB.canUpdate = true;
		Do("wait 0.1");
	}

	[Fact]
	public void MenuComesUpWithTheSavedSound()
	{
		Assert.True(Get("SoundOff").activeSelf);
		Assert.False(Get("SoundOn").activeSelf);
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, Get("Camera").camera.aspect);

		PlayerPrefs.SetInt("SoundStatus", 0);
		Application.LoadLevel(Application.loadedLevelName);
		Do("wait 0.1");
		Assert.True(Get("SoundOn").activeSelf);
		Assert.False(Get("SoundOff").activeSelf);
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void SinglePlayerStartsAMatch()
	{
		Do("click SinglePlayer");
		Assert.False(Get("MenuPanel").activeSelf);
		Assert.True(Get("GroundParent").activeSelf);
		Assert.True(Get("singlePlayer").activeSelf);
		var car = Get("Car1");
		Assert.Equal("carParentSP", car.transform.parent.name);
		Assert.Equal(new Vector3(162, 200, 970), car.transform.localPosition);
		Assert.Equal("ThemePanel", Get("themePlane1").transform.parent.name);
		Assert.NotEqual(Vector3.zero, Get("BallSphere").rigidbody.velocity);
		Do("wait 3");
		Assert.True(Bar() < 1);
	}

	[Fact]
	public void TwoPlayersStartAMatch()
	{
		Do("click MultiPlayer");
		Assert.True(Get("multiPlayer").activeSelf);
		Assert.Equal("carParentMP", Get("Car1").transform.parent.name);
	}

	[Fact]
	public void KeysDriveBothCars()
	{
		Do("click MultiPlayer", "key UpArrow 0.1");
		var car = Get("Car1");
		Assert.Equal(-400, Torque(car, "LB"));
		Assert.Equal(-400, Torque(car, "RB"));
		Do("key DownArrow 0.1");
		Assert.Equal(400, Torque(car, "LB"));
		Do("wait 0.1");
		Assert.Equal(0, Torque(car, "LB"));

		Do("key UpArrow LeftArrow 0.1");
		Assert.Equal(354, car.transform.localEulerAngles.y, 3);
		Do("key UpArrow RightArrow 0.2");
		Assert.Equal(6, car.transform.localEulerAngles.y, 3);

		Do("key W 0.1");
		Assert.Equal(-200, Torque(Get("Car2MP"), "LB"));
		Do("key LeftArrow 0.1"); // P1 steers at its own speed after P2 last accelerated
		Assert.Equal(0, car.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void JoysticksTurnAndPushTheirCars()
	{
		Do("click MultiPlayer", "touch 21 10 0.067");
		var car = Get("Car1");
		Assert.Equal(50, car.transform.localEulerAngles.y, 3); // 0 -> 30 -> 50, toward 90
		Assert.True(car.rigidbody.velocity.x > 0 && car.rigidbody.velocity.z > 0);

		var inner = Get("P1").transform.FindChild("InnerCircle");
		var centre = Get("P1").transform.FindChild("ImageArrow").position;
		Do("touch 20.2 10 0.034");
		Assert.Equal(centre.x + 0.2f, inner.position.x, 3);
		Do("wait 0.034");
		Assert.Equal(centre, inner.position);

		Do("touch 81 10 0.034");
		Assert.Equal(30, Get("Car2MP").transform.localEulerAngles.y, 3);

		var angle = car.transform.localEulerAngles;
		var velocity = car.rigidbody.velocity;
		Do("touch 50 50 0.1", "wait 0.1");
		Assert.Equal(angle, car.transform.localEulerAngles);
		Assert.Equal(velocity, car.rigidbody.velocity);
	}

	[Fact]
	public void GoalsScoreAndResetTheBall()
	{
		Do("click SinglePlayer", "hit GoalLeft");
		Assert.Equal("1", Text("RightSideScore"));
		var ball = Get("BallSphere");
		Assert.Equal(new Vector3(0, 21, 900), ball.transform.localPosition);
		Assert.Equal(RigidbodyConstraints.FreezePositionY, ball.rigidbody.constraints);
		Assert.True(ball.GetComponent<AudioSource>().enabled);
		Assert.False(Get("Camera").GetComponent<AudioSource>().enabled);

		var agent = Get("Car2OponentSP").GetComponent<NavMeshAgent>();
		Do("hit GoalLeft");
		Assert.Equal(0.3f, agent.speed);
		Do("hit GoalLeft", "hit GoalLeft");
		Assert.Equal(0.4f, agent.speed);

		Do("hit GoalRight");
		Assert.Equal("1", Text("LeftSideScore"));
	}

	[Theory]
	[InlineData("GoalLeft", "BgWin")]
	[InlineData("GoalRight", "BgLose")]
	[InlineData(null, "BgDraw")]
	public void MatchEndsWithWinLoseOrDraw(string goal, string shown)
	{
		Do("click SinglePlayer");
		if (goal != null)
			Do("hit " + goal);
		Do("wait 99");
		Assert.False(Get("restartPanel").activeSelf);
		Do("wait 2");
		Assert.True(Get("restartPanel").activeSelf);
		foreach (var background in new[] { "BgWin", "BgLose", "BgDraw" })
			Assert.Equal(background == shown, Get(background).activeSelf);
	}

	[Fact]
	public void RestartPanelPlaysAgainOrGoesToTheMenu()
	{
		Do("click SinglePlayer", "hit GoalLeft", "hit GoalRight", "wait 101", "click PlayAgainLbl");
		Assert.Equal("0", Text("RightSideScore"));
		Assert.Equal("0", Text("LeftSideScore"));
		Assert.False(Get("restartPanel").activeSelf);
		var bar = Bar();
		Do("wait 1");
		Assert.True(Bar() < bar);

		var car = Get("Car1");
		Do("wait 101", "click MenuLbl");
		Assert.True(Get("MenuPanel").activeSelf);
		Assert.False(Get("themePlane1").activeSelf);
		Assert.True(car == null);
	}

	[Fact]
	public void PauseHoldsTheClockAndMenuReloads()
	{
		Do("click SinglePlayer", "click PauseBtn");
		Assert.Equal(0, Time.timeScale);
		var bar = Bar();
		Do("wait 2");
		Assert.Equal(bar, Bar());
		Do("click ResumeBtn");
		Assert.Equal(1, Time.timeScale);
		Do("wait 1");
		Assert.True(Bar() < bar);

		var menu = Get("MenuPanel");
		Do("click PauseBtn", "click ManuBtn");
		Assert.True(menu == null); // the level was built again
		Assert.True(Get("MenuPanel").activeSelf);
		Assert.False(Get("GroundParent").activeSelf);
	}

	[Fact]
	public void CarChooserLocksCarsUntilPro()
	{
		Do("click SelectCar", "click RightArrowCarSelect");
		Assert.True(Get("Car2").activeSelf);
		Assert.False(Get("Car1").activeSelf);
		Assert.True(Get("LockedCar").activeSelf);
		Assert.False(ColliderOn("CarSelectBtn"));
		Do("click CarSelectBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("CarSelectedMsg", 1));
		Do("click RightArrowCarSelect", "click RightArrowCarSelect", "click RightArrowCarSelect");
		Assert.Equal(4, CarSelectArrowHandler.currentScreenIndex);
		Do("click LeftArrowCarSelect", "click LeftArrowCarSelect", "click LeftArrowCarSelect", "click LeftArrowCarSelect");
		Assert.Equal(1, CarSelectArrowHandler.currentScreenIndex);
		Assert.False(Get("LockedCar").activeSelf);
		Do("click CarSelectBtn");
		Assert.Equal("Car1Parent", Get("Selected").transform.parent.name);
		Do("click CroseButton");
		Assert.False(Get("ChoseCarPanel").activeSelf);
		Assert.True(Get("MenuPanel").activeSelf);

		BecomePro();
		Do("click Close", "click SelectCar", "click RightArrowCarSelect", "click RightArrowCarSelect", "click CarSelectBtn");
		Assert.Equal("Car3Parent", Get("Selected").transform.parent.name);
		Do("click CroseButton", "click SinglePlayer");
		Assert.Equal("carParentSP", Get("Car3").transform.parent.name);
	}

	[Fact]
	public void ThemeChooserLocksThemesUntilPro()
	{
		Do("click ThemeSelect", "click RightArrowThemeSelect");
		Assert.True(Get("theme2").activeSelf);
		Assert.True(Get("LockedTheme").activeSelf);
		Assert.False(ColliderOn("ThemeSelectBtn"));
		Do("click ThemeSelectBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("ThemeSelectedMsg", 1));
		Do("click RightArrowThemeSelect", "click RightArrowThemeSelect", "click RightArrowThemeSelect", "click RightArrowThemeSelect");
		Assert.Equal(5, ThemeSelection.currentScreenThemeIndex);
		Do("click LeftArrowThemeSelect", "click LeftArrowThemeSelect", "click LeftArrowThemeSelect", "click LeftArrowThemeSelect", "click LeftArrowThemeSelect");
		Assert.Equal(1, ThemeSelection.currentScreenThemeIndex);
		Assert.True(ColliderOn("ThemeSelectBtn"));
		Do("click ThemeSelectBtn");
		Assert.Equal("theme1Parent", Get("Selected").transform.parent.name);
		Do("click CroseButton");
		Assert.False(Get("ChoseThemePanel").activeSelf);

		BecomePro();
		Do("click Close", "click ThemeSelect", "click RightArrowThemeSelect", "click RightArrowThemeSelect", "click RightArrowThemeSelect", "click ThemeSelectBtn");
		Assert.Equal(4, PlayerPrefs.GetInt("ThemeSelectedMsg", 1));
		Do("click CroseButton", "click SinglePlayer");
		Assert.Equal("ThemePanel", Get("themePlane4").transform.parent.name);
		Do("wait 0.3");
		Assert.Equal(RigidbodyConstraints.FreezePositionY, Get("BallSphere").rigidbody.constraints);
		Assert.Equal(new Vector3(162, 200, 990), Get("Car1").transform.localPosition);
	}

	[Fact]
	public void SoundButtonsSaveAndPause()
	{
		Do("click SoundOff");
		Assert.True(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundStatus", 1));
		Assert.True(Get("SoundOn").activeSelf);
		Do("click SoundOn");
		Assert.False(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("SoundStatus", 0));
		Assert.True(Get("SoundOff").activeSelf);
	}

	[Fact]
	public void GoProAsksBillingAndUnlocks()
	{
		Do("click GoProBtn");
		Assert.True(Get("ConfirmPurchase").activeSelf);
		Do("click No");
		Assert.False(Get("ConfirmPurchase").activeSelf);
		Do("click GoProBtn", "click Close");
		Assert.False(Get("ConfirmPurchase").activeSelf);

		Do("click GoProBtn", "click Yes");
		Assert.StartsWith("Oopss!", Text("text"));
		Assert.Equal(0, PlayerPrefs.GetInt("GoProo", 0));

		GoogleIAB.isSuccessUpdate = true;
		GoogleIAB.canUpdate = true;
		Do("wait 0.1");
		Assert.StartsWith("Congratulation!", Text("text"));
		Assert.Equal(1, PlayerPrefs.GetInt("GoProo", 0));
		Do("click Close", "click GoProBtn");
		Assert.True(Get("ConfirmPurchase2").activeSelf);
	}

	[Fact]
	public void ArrowFacesTheLeftGoal()
	{
		Do("click SinglePlayer");
		var arrow = Get("Arrow").transform.position;
		var goal = Get("GoalLeft").transform.position;
		var angle = (float)(Math.Atan2(arrow.y - goal.y, arrow.x - goal.x) * 180 / Math.PI);
		Assert.Equal((angle + 360) % 360, Get("Arrow").transform.eulerAngles.x, 3);
		Assert.Equal(90, Get("Arrow").transform.eulerAngles.y, 3);
	}
}
