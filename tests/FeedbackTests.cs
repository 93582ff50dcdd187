/*
 * Tests of sound, list scrolling, the press highlight and pot rotation. The sound test restarts
 * the scene without clearing PlayerPrefs to show that the sound setting persists across starts.
 * The inertia test drags a ScrollRect frame by frame at 1/30 s per frame, then checks that the
 * list slows after release and is pulled back gradually from outside its range.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests : SceneTest {
	[Fact]
	public void SoundToggleShowsAndSavesTheSettingAcrossStarts() {
		Open(s.m_Menu.OnOpenSettings);
		Toggle toggle = s.m_SoundToggle.GetComponent<Toggle>();
		// The second AudioSource on the sounds object plays music; the first, from GetComponent,
		// plays effects.
		AudioSource music = s.m_Sounds.gameObject.GetComponents<AudioSource>()[1];
		Assert.True(toggle.isOn && music.isPlaying);
		Scene.Tap(toggle.gameObject);
		Scene.Run(0.1f);
		Assert.False(s.m_Sounds.AllowSound || music.isPlaying);

		// Resetting the loop without the base constructor's PlayerPrefs wipe acts as a new start
		// that keeps the saved setting.
		PlayerLoop.Reset();
		s = Start();
		Open(s.m_Menu.OnOpenSettings);
		Assert.False(s.m_SoundToggle.GetComponent<Toggle>().isOn || s.m_Sounds.gameObject.GetComponents<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void MusicLoopsItsListAndEffectsPlay() {
		TALTADORSounds sounds = s.m_Sounds;
		AudioSource src = sounds.GetComponent<AudioSource>(), music = sounds.gameObject.GetComponents<AudioSource>()[1];
		// Each 3.1 s run moves to the next music clip. After the second run clip 0 is playing
		// again, so playback wraps back to the start of the list.
		Scene.Run(3.1f);
		Assert.Same(sounds.m_MusicList[1], music.clip);
		Scene.Run(3.1f);
		Assert.Same(sounds.m_MusicList[0], music.clip);
		sounds.PauseMusic();
		Scene.Run(3.1f);
		Assert.False(music.isPlaying);
		sounds.ResumeMusic();
		Assert.True(music.isPlaying);

		sounds.PlayShutterSound();
		Assert.True(src.isPlaying);
		// After the shutter sound the fire effect starts, and 2.1 s later the effects source must
		// be looping m_FireFX[1] instead of the first clip.
		Scene.Run(0.6f);
		sounds.PlayFireFX();
		Scene.Run(2.1f);
		Assert.True(src.isPlaying && src.loop);
		Assert.Same(sounds.m_FireFX[1], src.clip);
		sounds.StopFireFX();
		Assert.False(src.isPlaying);
	}

	[Fact]
	public void ReleasedListKeepsSlowingAndIsPulledBackInside() {
		Open(s.m_Menu.OnOpenShop);
		ScrollRect scroll = s.m_Shop.m_ScrollPanel;
		// Null event data is enough here. While pressed, the list moves in 0.02 steps over four
		// frames, from 0.5 to 0.56, giving the inertia a speed to carry on with after release.
		s.m_Inertia.OnPointerDown(null);
		for(float position = 0.5f; position < 0.57f; position += 0.02f) {
			scroll.verticalNormalizedPosition = position;
			PlayerLoop.RunFrame(1 / 30f);
		}
		s.m_Inertia.OnPointerUp(null);
		float[] at = new float[3];
		for(int i = 0; i < 3; i++) {
			at[i] = scroll.verticalNormalizedPosition;
			PlayerLoop.RunFrame(1 / 30f);
		}
		// Each step after release must be no bigger than the 0.02 drag step and at least 1e-6
		// bigger than the step after it, so the list keeps moving but slows down.
		Assert.InRange(at[1] - at[0], at[2] - at[1] + 1e-6f, 0.02f);

		foreach(float outside in new[] { 1.2f, -0.2f }) {
			scroll.verticalNormalizedPosition = outside;
			PlayerLoop.RunFrame(1 / 30f);
			// One frame from 1.2 must bring the position below 1.2 but not yet down to 1, and one
			// frame from -0.2 must raise it toward 0 without reaching it: a gradual pull back, not
			// a snap.
			Assert.InRange(scroll.verticalNormalizedPosition, outside > 0 ? 1.0001f : -0.1999f, outside > 0 ? 1.1999f : -0.0001f);
		}
	}

	[Fact]
	public void HighlightIsMadeFromResourcesAndFollowsThePress() {
		// The highlight image is built at 600 by 180 with the sprite named "highlight", and it is
		// shown only while pressed.
		Image image = s.m_Highlight.m_Image;
		Assert.Equal("highlight", image.sprite.name);
		Assert.Equal(new Vector2(600, 180), image.rectTransform.sizeDelta);
		Assert.False(image.gameObject.activeSelf);
		s.m_Highlight.OnPointerDown(null);
		Assert.True(image.gameObject.activeSelf);
		s.m_Highlight.OnPointerUp(null);
		Assert.False(image.gameObject.activeSelf);
	}

	[Fact]
	public void PotTurnsOnlyWhenSeenAndAfterADelayedStart() {
		Transform pot = s.m_Pot.transform;
		// After 1 s the pot's side axis must be nearly perpendicular to where it started, with a
		// dot product within ±0.1.
		Vector3 side = pot.rotation * new Vector3(1, 0, 0);
		Scene.Run(1);
		Assert.InRange(Vector3.Dot(side, pot.rotation * new Vector3(1, 0, 0)), -0.1f, 0.1f);

		// Once the renderer is hidden, rotation stops until AlwaysRotate is set.
		s.m_Pot.GetComponent<MeshRenderer>().enabled = false;
		Quaternion hidden = pot.rotation;
		Scene.Run(1);
		Assert.Equal(hidden, pot.rotation);
		s.m_Orbitor.AlwaysRotate = true;
		Scene.Run(1);
		Assert.NotEqual(hidden, pot.rotation);

		// With UseDelayStart, re-enabling the pot keeps it still for 1.5 s and it has turned by
		// 2.5 s.
		s.m_Orbitor.UseDelayStart = true;
		s.m_Pot.SetActive(false);
		s.m_Pot.SetActive(true);
		Quaternion waiting = pot.rotation;
		Scene.Run(1.5f);
		Assert.Equal(waiting, pot.rotation);
		Scene.Run(1);
		Assert.NotEqual(waiting, pot.rotation);
	}
}
