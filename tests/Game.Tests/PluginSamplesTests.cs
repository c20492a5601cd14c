using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// The scripts that use outside code on their own: arabicSet, the Arabic fixer samples and the Spine samples,
// each on an object of a scene as the samples' scenes hold them.
public class PluginSamplesTests : HostFixture
{
	const int SceneIndex = 100;

	public PluginSamplesTests()
	{
		Program.Boot(PrefsFile, 1, SystemLanguage.English);
	}

	static void Load(System.Action build)
	{
		Host.RegisterScene(SceneIndex, "PluginSamples", build);
		Host.LoadScene(SceneIndex);
	}

	[Fact]
	public void ArabicSetShapesItsTextInArabicAndRestoresItInEnglish()
	{
		Text label = null;
		PlayerPrefs.SetInt("lang", 0);
		Load(delegate {
			label = SceneKit.Text("play", null, "Play");
			label.gameObject.AddComponent<arabicSet>().s = "العب";
		});
		// Alef, initial lam, medial ain, final beh, drawn right to left.
		Assert.Equal("\uFE90\uFECC\uFEDF\uFE8D", label.text);

		PlayerPrefs.SetInt("lang", 1);
		Host.Run(0.2f);
		Assert.Equal("Play", label.text);
	}

	[Fact]
	public void FixSamplesPutTheFixedTextIntoGUITextAndTextMesh()
	{
		GUIText guiText = null;
		TextMesh textMesh = null;
		Load(delegate {
			GameObject gui = SceneKit.Obj("gui");
			guiText = gui.AddComponent<GUIText>();
			gui.AddComponent<FixGUITextCS>().text = "هَدَف 3";
			GameObject mesh = SceneKit.Obj("mesh");
			textMesh = mesh.AddComponent<TextMesh>();
			Fix3dTextCS fix = mesh.AddComponent<Fix3dTextCS>();
			fix.text = "مُباراة 3";
			fix.tashkeel = false;
			fix.hinduNumbers = false;
		});
		// Tashkeel kept and a Hindu digit by default; the number stays at the left, where the sentence ends.
		Assert.Equal("\u0663 \uFED1\uFEAA\u064E\uFEEB\u064E", guiText.text);
		Assert.Equal("3 \uFE93\uFE8D\uFEAD\uFE8E\uFE92\uFEE3", textMesh.text);
	}

	[Fact]
	public void SpineSamplesQueueTheirAnimationsAndSpineboyLogsEachEnd()
	{
		Spine.AnimationState boy = null, raptor = null;
		Load(delegate {
			GameObject b = SceneKit.Obj("spineboy");
			boy = b.AddComponent<SkeletonAnimation>().state;
			b.AddComponent<Spineboy>();
			GameObject r = SceneKit.Obj("raptor");
			raptor = r.AddComponent<SkeletonAnimation>().state;
			r.AddComponent<Raptor>();
		});
		Assert.Null(boy.GetCurrent(0));
		Assert.Equal("empty", raptor.GetCurrent(1).ToString());

		Host.Run(2.5f);
		Assert.Equal("jump", boy.GetCurrent(0).ToString());
		Assert.Null(raptor.GetCurrent(1));

		Host.Run(1f);
		Assert.Equal("run", boy.GetCurrent(0).ToString());
		Assert.Contains("start: jump", Host.Log);
		Assert.Equal("gungrab", raptor.GetCurrent(1).ToString());
	}
}
