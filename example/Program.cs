// The Unity editor's part, and no more: builds the boat selection page's scene in code, as the
// scene file would, runs the player loop and feeds the page the clicks read from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public static class Program
{
	static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	// the page's scene
	public static BoatSelectionPageHandler Open()
	{
		Application.LoadLevel("BoatSelection");
		var positions = Enumerable.Range(0, 6).Select(boat => new GameObject("CamPos" + boat)).ToArray();
		for (int boat = 0; boat < 6; boat++)
			positions[boat].transform.position = new Vector3(boat * 4, 2, -6);
		Make<CameraLerp>("Camera").Boat_CamPos = positions;
		Make<AudioManager>("AudioManager").Sounds = new[] { Make<AudioSource>("Button_Click"), Make<AudioSource>("AirPlane") };
		var page = Make<BoatSelectionPageHandler>("BoatSelectionPage");
		foreach (var field in typeof(BoatSelectionPageHandler).GetFields())
			field.SetValue(page, field.FieldType == typeof(GameObject) ? new GameObject(field.Name)
				: field.FieldType == typeof(Text) ? Make<Text>(field.Name) : field.FieldType == typeof(Button) ? Make<Button>(field.Name) : null);
		page.CarPrice = new[] { 0, 500, 1000, 2000, 3500, 5000 };
		page.shipsInfo = Enumerable.Range(0, 6).Select(boat => new GameObject("ShipInfo" + boat)).ToArray();
		foreach (var info in page.shipsInfo)
			info.SetActive(false);
		return page;
	}

	// runs the player loop for that long, at 30 frames a second
	public static void Run(float seconds)
	{
		for (int frame = 0; frame < seconds * 30; frame++)
			MonoBehaviour.RunFrame(1f / 30);
	}

	public static void Main()
	{
		var page = Open();
		for (var line = ""; line != null; line = Console.ReadLine())
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				typeof(BoatSelectionPageHandler).GetMethod(words[0]).Invoke(page, words.Skip(1).ToArray());
			Run(1);
			if (!page)
				return;
			var shown = typeof(BoatSelectionPageHandler).GetFields().Select(field => field.GetValue(page)).ToList();
			var objects = shown.OfType<GameObject>().Concat(page.shipsInfo).Concat(shown.OfType<Button>().Select(button => button.gameObject));
			Console.WriteLine("showing: " + string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name)));
			foreach (var text in shown.OfType<Text>())
				Console.WriteLine(text.name + ": " + text.text);
			Console.WriteLine("camera: " + CameraLerp.Instance.transform.position);
		}
	}
}
