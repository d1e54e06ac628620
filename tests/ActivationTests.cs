/*
 * Tests for the licence activation window, each building a fresh scene through Window and then
 * driving it only by taps, keyboard input and frames of the Engine test harness. The Activation
 * component sits on the key field and on each button, and the tests read its effect from the Show
 * integer of each Animator, from sprite colours and names, from Application.quit and from what a
 * LicenceServer received.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class ActivationTests
{
	/// <summary>
	/// The activation window (shown), its KeyField, Activate, second button and hidden
	/// Activating..., the ActivationFailed popup and the TrialVersionSystem.
	/// </summary>
	static GameObject Window(string phpFile = null, string second = "Cancel")
	{
		// Reset comes first so objects and recorded state from an earlier call do not carry over;
		// the first test relies on this to clear the quit set by its Exit pass.
		Engine.Reset();
		GameObject w = null;
		Engine.Build(() =>
		{
			w = Obj("ActivationWindow");
			w.Add<SpriteRenderer>();
			w.Add<Animator>().SetInteger("Show", 1);
			GameObject key = Obj("KeyField", w);
			key.Add<TextMesh>();
			key.Add<BoxCollider2D>();
			// The three share one Activation setup, and phpFile stays null unless a server address
			// is passed, which only the Activate test does.
			foreach (GameObject b in new[] { key, Button("Activate", w), Button(second, w) })
				b.Add<Activation>(a =>
				{
					a.phpFile = phpFile;
					a.trialOver = Sprite("trialOver"); a.activation = Sprite("activation");
					a.exit = Sprite("exit"); a.cancel = Sprite("cancel");
				});
			// The busy indicator starts hidden and untappable; the Activate test waits for both to
			// turn on while the post is out and off again after the answer.
			GameObject busy = Button("Activating...", w);
			busy.GetComponent<SpriteRenderer>().enabled = false;
			busy.collider2D.enabled = false;
			// ActivationFailed starts shown with a default Activation, so a tap on it can hide it;
			// the Activate test hides it first to see it come back.
			GameObject failed = Button("ActivationFailed");
			failed.Add<Animator>().SetInteger("Show", 1);
			failed.Add<Activation>();
			Obj("TrialVersionSystem").Add<TrialVersionSystem>();
		});
		// One frame lets the components start before anything is tapped.
		Engine.Frame();
		return w;
	}

	[Fact]
	public void Exit_quits_Cancel_hides_the_window_and_ActivationFailed_hides_itself_after_a_grey_flash()
	{
		foreach (string name in new[] { "Exit", "Cancel", "ActivationFailed" })
		{
			// Only the Exit pass names the second button Exit; the ActivationFailed pass taps the
			// popup inside a Cancel window.
			Window(null, name == "Exit" ? "Exit" : "Cancel");
			SpriteRenderer button = Get<SpriteRenderer>(name);
			Assert.True(Engine.Tap(button.gameObject));
			// The grey flash is immediate while the action waits: by 0.2 s the colour is white
			// again and only then has the app quit or a panel been hidden.
			Assert.Equal(Color.gray, button.color);
			Assert.False(Application.quit);
			Assert.Equal(1, Show("ActivationWindow"));
			Assert.Equal(1, Show("ActivationFailed"));
			Engine.RunSeconds(0.2f);
			Assert.Equal(Color.white, button.color);
			Assert.Equal(name == "Exit", Application.quit);
			Assert.Equal(name == "Cancel" ? 0 : 1, Show("ActivationWindow"));
			Assert.Equal(name == "ActivationFailed" ? 0 : 1, Show("ActivationFailed"));
			NoErrors();
		}
	}

	[Fact]
	public void KeyField_opens_the_keyboard_on_the_key_and_shows_the_typed_key_in_capitals()
	{
		Window();
		TextMesh key = Get<TextMesh>("KeyField");
		key.text = "OLD-1";
		// Tapping the field opens the keyboard holding the field's current text.
		Assert.True(Engine.Tap(key.gameObject));
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.last;
		Assert.Equal("OLD-1", keyboard.text);
		// Typed text stays in the keyboard for frames until done is set, and only then lands in
		// the field upper-cased.
		keyboard.text = "abcd-12ef";
		Engine.RunFrames(3);
		Assert.Equal("OLD-1", key.text);
		keyboard.done = true;
		Engine.Frame();
		Assert.Equal("ABCD-12EF", key.text);
		NoErrors();
	}

	[Fact]
	public void Activate_posts_device_and_key_and_a_refusing_server_shows_ActivationFailed()
	{
		using (var server = new LicenceServer())
		{
			Window(server.Url);
			// Hidden first, so a later Show of 1 can only come from the refused activation.
			Get<Animator>("ActivationFailed").SetInteger("Show", 0);
			Get<TextMesh>("KeyField").text = "ABCD-1234";
			SpriteRenderer busy = Get<SpriteRenderer>("Activating...");
			Assert.True(Engine.Tap(Find("Activate")));
			// Within one second busy appears while the post is pending, and it goes away again
			// once the server has answered.
			Assert.True(Engine.RunUntil(() => busy.enabled, 1));
			Assert.True(busy.collider2D.enabled);
			Assert.Equal(0, Show("ActivationFailed"));
			Assert.True(Engine.RunUntil(() => !busy.enabled, 1));
			Assert.False(busy.collider2D.enabled);
			Assert.Equal(1, Show("ActivationFailed"));
			Assert.Equal(1, Show("ActivationWindow"));
			// A refusal stores no Activated key and leaves the window up.
			Assert.False(PlayerPrefs.HasKey("Activated"));
			NoErrors();
			var posted = Assert.Single(server.Requests);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, posted["deviceID"]);
			Assert.Equal("ABCD-1234", posted["key"]);
		}
	}

	[Fact]
	public void SetWindow_TrialOver_turns_Cancel_into_Exit_and_any_other_type_turns_it_back()
	{
		GameObject w = Window();
		Activation activation = Get<Activation>("Activate");
		SpriteRenderer window = w.GetComponent<SpriteRenderer>(), second = Get<SpriteRenderer>("Cancel");
		// Each branch: Cancel kept, renamed to Exit, Exit kept, renamed back to Cancel.
		foreach (string type in new[] { "Activation", "TrialOver", "TrialOver", "Activation" })
		{
			bool over = type == "TrialOver";
			// Both sprites are cleared so each assertion proves that SetWindow set them again.
			window.sprite = second.sprite = null;
			activation.SetWindow(type);
			Assert.Equal(over ? "trialOver" : "activation", window.sprite.name);
			Assert.Equal(over ? "exit" : "cancel", second.sprite.name);
			Assert.Equal(over ? "Exit" : "Cancel", second.name);

			// The renamed button does the job of its new name.
			Application.quit = false;
			w.GetComponent<Animator>().SetInteger("Show", 1);
			Assert.True(Engine.Tap(second.gameObject));
			Engine.RunSeconds(0.2f);
			Assert.Equal(over, Application.quit);
			Assert.Equal(over ? 1 : 0, Show("ActivationWindow"));
		}
		NoErrors();
	}
}
