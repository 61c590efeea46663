using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GachaTests : GameTest
{
	readonly ITestOutputHelper output;
	public GachaTests(ITestOutputHelper output) { this.output = output; }

	static string Dump(Transform t, string ind = "")
	{
		string s = ind + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " [" + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name + (c is UILabel l ? "=" + l.text : ""))) + "]\n";
		for (int i = 0; i < t.childCount; i++) s += Dump(t.GetChild(i), ind + "  ");
		return s;
	}

	[Fact]
	public void Probe()
	{
		EnterLobby();
		UICamera.Tap(Part("footer_button_04"));
		bool ok = EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>(), 600);
		EngineLoop.RunFrames(120);
		output.WriteLine("shown " + ok);
		output.WriteLine(Dump(LocationEntityBase<Lobby_Gasha>.getInstance().transform));
		var menu = GachaTopMenu.getInstance();
		UICamera.Tap(menu.transform.Find("btn_gasha").gameObject);
		EngineLoop.RunFrames(10);
		output.WriteLine("dialog " + DialogController.IsActiveDialog + " " + string.Join("|", DialogController.getInstance().GetComponentsInChildren<UILabel>(true).Select(l => l.name + "=" + l.text)));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		EngineLoop.RunFrames(600);
		output.WriteLine("result " + Shown<LLState_Lobby_GachaResult>() + " " + Frame.getAdditionStateInstance<LLState_Lobby_GachaResult>());
		var r = LocationEntityBase<Lobby_GachaResult>.getInstance();
		if (r != null) output.WriteLine(Dump(r.transform));
		var gr = UnityEngine.Object.FindObjectOfType<GachaResult>();
		Func<object> step = () => typeof(GachaResult).GetField("gachaResultStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gr);
		output.WriteLine("step " + step());
		EngineLoop.Tap(new Vector3(10, 10, 0)); EngineLoop.RunFrames(30);
		output.WriteLine("step " + step());
		EngineLoop.Tap(new Vector3(10, 10, 0)); EngineLoop.RunFrames(30);
		output.WriteLine("step " + step());
		var cd = gr.cardDetailRoot.GetComponentInChildren<CardDetailBase>(true);
		output.WriteLine("detail " + (cd.monsterJoin != null ? cd.monsterJoin.mst.name : "") + (cd.equipJoin != null ? cd.equipJoin.mst.name : ""));
		output.WriteLine("stone " + Label(ParameterUserProfile.instance, "stone"));
	}
}
