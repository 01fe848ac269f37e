/*
 * Steps through the tutorial as a list of lines indexed by tutorialNow. An empty line marks an
 * action step, where the dialog hides and a pointer is parked on pointerPosition[pointerNow]. Text
 * steps advance when the background is tapped. Action steps are advanced by other managers, which
 * check GetPointerNow and then call NextPointer, Next and Show in that order. The tutorial starts
 * only when the "tutorial" pref is false, and Show always sets gameplay focus to TUTORIAL.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	public static TutorialManager instance;

	/// <summary>
	/// One target per action step, indexed by pointerNow. A null entry leaves the pointer where it
	/// was.
	/// </summary>
	public Transform[] pointerPosition;

	private GameplayManager gameplayManager;

	private Transform panelTutorial;
	private Transform bg;
	private Transform pointer;
	private Transform image;
	private Transform panelText;
	private Text textContent;

	/// <summary>
	/// Zero-based index into tutorialText. GetTutorialNow adds 1 to match the numbering in the text
	/// list.
	/// </summary>
	private int tutorialNow;
	/// <summary>
	/// Counts completed action steps, separately from tutorialNow. Other managers compare it with
	/// fixed values such as 2, 11 or 14.
	/// </summary>
	private int pointerNow;

	/// <summary>
	/// tutorialNow only grows, so inserting or removing a line shifts every later step, including
	/// the fixed index checked in BgButtonListener.
	/// </summary>
	private string[] tutorialText = new string[] {
		"Hello!!\nAre you my new manager?",
		"Nice to meet you, i'm.....\nNVM, you can call me Maril.",
		"What's your name again?", 
		"Hmm..... I know!\nI'll just call you mrs. manager, okay?",
		"First of all,\nLet me tell you about your job..",
		"You are the manager, and i'm your idol's agency..", //6
		"Together we will become into #1 yout*be idol in the world!", //7
		"Just kidding..\nLet's just hope we can survive this month lol",
		"Let's see what we have here..\nYup we have nothing..",
		"Can you buy me a camera mrs. manager?", //10
		"To buy an equipment, you can just tap equipment icon.", //11
		"", //12
		"", //13
		"", //14
		"Thanks mrs.manager!\nNow we can make a video.", //15
		"Can you schedule me for mini concert?",
		"It's easy, tap concert button.", //17
		"", //18
		"Now you can support me mrs. manager", //19
		"We can make the video faster when you keep tapping when i concert.", //20
		"", //21
		"Wuhuuu~ Our videos get more viewer!", //22
		"By the way, this is one of many way for us to get living.", //23
		"How much money do we earn? everytime we finish concert, we get money", //24
		"That money is depend on 'Concert value'", //25
		"How to increase concert value?", //26
		"Buy more equipment to increase our concert quality ^^,", //27
		"Anyway....",
		"Can you do marketing for us mrs. marketing?", //29
		"Doing marketing will give us a passive income for living",
		"Means more money even when we're not doing anything lol",
		"To do marketing just tap marketing button", //32
		"", //33
		"", //34
		"", //35
		"Nice! as you can see, now we have 1 coin per seconds as passive income",
		"Let's do a concert again!", //37
		"", //38
		"", //39
		"Wow!!!\nWe have a lot of money.",
		"Sometimes..\nthere's a call from our sponsor", //41
		"Your job is to make sure that we sign a contract with them.", //42
		"Woaaah!\nthere's a phone call mrs. manager!", //43
		"", //44
		"", //45
		"", //46
		"Wuhuu!\nWe got a nice power-up!",
		"Power-up will help you to earn money easier.",
		"By the way you can also buy this power-up.", //49
		"It will cost you a diamond, but dont worry we have 2 diamond here.", //50
		"let's buy god thumb and try it", //51
		"", //52
		"", //53
		"", //54
		"Now we have god thumb power-up, let's try !", //55
		"", //56
		"", //57
		"Before you do your real job, i will give you last information",
		"You can also get money from fans mail, you can try it later..", //59
		"Also you can get gem, in shop. I will tell you after this", //60
		"Okay mrs. manager!\nDo your best!",
		"I know i can depend you ^^,", //62
		"" //Forever
	};

	private void Awake(){
		instance = this;
	}
	private void Start () {
		if (!PlayerPrefsX.GetBool ("tutorial")) {
			Init ();
		}
	}
	/// <summary>
	/// These fields are assigned only here, so Close, Show and GetPointer rely on Init having run.
	/// </summary>
	private void Init(){
		gameplayManager = this.GetComponent <GameplayManager> ();

		panelTutorial = this.transform.parent.FindChild ("Canvas").FindChild ("PanelTutorial");

		bg = panelTutorial.FindChild ("Bg");
		pointer = panelTutorial.FindChild ("Pointer");
		image = panelTutorial.FindChild ("Image");
		panelText = panelTutorial.FindChild ("PanelText");
		textContent = panelText.FindChild ("TextContent").GetComponent<Text> ();

		Button bBg = bg.GetComponent<Button> ();
		bBg.onClick.AddListener (() => {
			BgButtonListener ();
		});

		Show ();
	}

	private void BgButtonListener(){
		Next ();
		Show ();

		// Index 42 is the phone-call line, so the phone rings as that line appears.
		if (tutorialNow == 42) {
			PhoneCallManager.instance.Ring ();
		}
	}

	public void Next(){
		tutorialNow++;
	}

	public void NextPointer(){
		pointerNow++;
	}

	public void Close(){
		panelTutorial.gameObject.SetActive (false);
		pointer.gameObject.SetActive (false);
	}

	public void Show(){
		gameplayManager.Focus (GameplayManager.FOCUS.TUTORIAL);

		bool show = true;

		// On an action step the background, image and text are hidden, so the background button no
		// longer covers the element the player must tap.
		if (tutorialText [tutorialNow] == "") {
			show = false;

			if (pointerPosition [pointerNow] != null) {
				pointer.SetParent (pointerPosition [pointerNow]);
				// Reparenting and then zeroing the local position centers the pointer on its
				// target.
				pointer.localPosition = new Vector3 (0, 0, 0);
				pointer.gameObject.SetActive (true);
			}
		} else {
			textContent.text = "" + tutorialText [tutorialNow];
			pointer.gameObject.SetActive (false);
		}

		panelTutorial.gameObject.SetActive (true);

		bg.gameObject.SetActive (show);

		image.gameObject.SetActive (show);
		panelText.gameObject.SetActive (show);
	}

	public int GetTutorialNow(){
		return this.tutorialNow + 1;
	}
	public int GetPointerNow(){
		return this.pointerNow;
	}

	public Transform GetPointer(){
		return this.pointer;
	}
}
