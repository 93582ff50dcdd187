/*
 * Base for the scene tests. Each constructor resets the player loop, wipes PlayerPrefs and clears
 * the static transit flag before starting the scene, so every test begins as a first install.
 * Parallel runs are turned off because this state is shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new world on a first install and plays through the example's scene.</summary>
public abstract class SceneTest {
	protected Scene s;

	protected SceneTest() {
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		TALTADORBackButton.m_IsInTransite = false;
		s = Start();
	}

	protected static Scene Start() {
		var scene = new Scene();
		Scene.Run(0.1f);
		return scene;
	}

	protected void Create() {
		s.m_Menu.OnCreatClicked();
		Scene.Run(2.5f);
	}

	protected static void Open(Action pOpen) {
		pOpen();
		Scene.Run(1.5f);
	}

	protected static string Logged(Action pAction) {
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The console is restored even if the action throws.
		try { pAction(); } finally { Console.SetOut(console); }
		return log.ToString();
	}
}
