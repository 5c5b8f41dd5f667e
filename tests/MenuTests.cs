using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {

	[Fact]
	public void StartWritesTheLabelsInTheSavedLanguage() {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("lang", 2);
		GameObject[] labels = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			labels[i] = new GameObject("Label" + i);
			labels[i].AddComponent<UILabel>();
		}
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.labels = labels;
		menu.lang_panel = new GameObject("lang_panel");
		menu.mad_level = new GameObject("mad_level");
		menu.SendMessage("Start");
		Assert.Equal("MORE GAMES", labels[0].GetComponent<UILabel>().text);
		Assert.Equal("CONTROLS", labels[4].GetComponent<UILabel>().text);
	}
}
