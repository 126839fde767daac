/*
 * Plays a run of dialogue lines for one character inside a PlayMaker state, showing each line
 * through DialogPanelController and driving the character's mumble and talk animation. OnEnter
 * resolves the speaking character and reads whether lines advance by tap or by timer. OnUpdate
 * accumulates time and calls continueDialog, which shows the next line and moves the deadline
 * forward, then finishes once every line has been shown. OnExit resets the counters, hides the
 * panel and returns the character to idle, unless the FINISHED transition leads straight into
 * another Dialogue for the same character.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("_Paladin_Interface")]
[Tooltip("A noninteractive line in the dialog")]
public class Dialogue : FsmStateAction {

    [RequiredField]
    [Tooltip("The character which speaks the line")]
    public Character Character;
    public Mumble NewMumble;

    [CompoundArray("Lines", "Text", "Duration")]
    [UIHint(UIHint.TextArea)]
    [Tooltip("Line to speak")]
    public string[] Lines;

    [HasFloatSlider(0, 10)]
    [Tooltip("Time to wait between dialogs")]
    public float[] TextDuration;

    [Tooltip("The variable strings to speak")]
    public FsmString[] VariableText;

    [Tooltip("Delay before the text dialog starts")]
    [HasFloatSlider(0, 10)]
    public float TextDelay = 0;
    public bool setPortraitToLeft;

    [Tooltip("Do not trigger the talk")]
    public bool DoNotPlayTalkAnim = false;

    private float currentTime = 0;
    private float timeForNextLine = 0;
    private int lineIndex = 0;
    private string speach;

    private bool tapToContinue;

    public override void Reset()
    {
        Character = null;
        Lines = null;
        TextDuration = null;
        VariableText = null;
        TextDelay = 0;
        setPortraitToLeft = false;
        NewMumble = null;
    }

    public override void OnEnter()
    {	
		// Finish does not return, so the setup below still runs after an empty duration list ends
		// the action.
		if(TextDuration.Length <= 0) {Finish();}

        // A character whose name contains Cyvitra is swapped for the animated instance under
        // Momo_Visual, and a null one or one named Momo is swapped for Momo's, so a null Character
        // speaks as Momo.
        if (Character != null && Character.name.Contains("Cyvitra"))
        {
            Character = GameObject.Find("Momo_Visual/CyvitraWithAnims").GetComponent<Character>();
        }
        else if (Character == null || Character.name.Contains("Momo"))
        {
            Character = GameObject.Find("Momo_Visual/MomoWithAnims").GetComponent<Character>();
        }

        if (NewMumble != null)
        {
            Character.SetMumble(NewMumble);
        }

        tapToContinue = SingletonMonoBehaviour<GameManager>.Instance.playDialogType == GameManager.PlayDialogType.Tap;
        timeForNextLine = TextDelay;
    }



    public override void OnExit()
    {
        currentTime = 0;
        timeForNextLine = 0;
        lineIndex = 0;

        if (DialogPanelController.Instance)
        {
            DialogPanelController.Instance.HideDialog();
        }

        if (!CharacterTalksNextState() && Character != null)
        {
	        if(Character.mumble != null) { Character.StopMumble(); }
			
			if(Character != null && !DoNotPlayTalkAnim)
	            Character.PlayIdleAnimation();
        }

        Character = null;

        NewMumble = null;
    }

    public override void OnUpdate()
    {
        currentTime += Time.deltaTime;

        /*if there is a text delay before first text line */
        if (lineIndex == 0)
        {
            // The first line always appears on the timer, even in tap mode, so a tap during
            // TextDelay is ignored.
            if (currentTime >= timeForNextLine)
            {
                continueDialog();
            }
        }
        else if (userTapped() || (!tapToContinue && currentTime >= timeForNextLine))
        {
            // After the first line, a tap advances in either mode, while the timer advances only
            // when tap mode is off.
            continueDialog();
        }
    }

    private bool CharacterTalksNextState()
    {
        for (int i = 0; i < State.Transitions.Length; i++)
        {
            // Only the FINISHED transition is checked, and only actions of exactly type Dialogue
            // count; a true result keeps the mumble and talk animation running into the next state
            // instead of dropping to idle.
            if (State.Transitions[i].EventName == "FINISHED")
            {
                FsmState targetState = Fsm.GetState(State.Transitions[i].ToState);

                foreach (FsmStateAction action in targetState.Actions)
                {
                    if (action.GetType() == typeof(Dialogue))
                    {
                        Dialogue dialog = (Dialogue)action;
                        if (dialog.Character == Character)
                            return true;
                    }
                }

            }
        }
        return false;

    }

    private void continueDialog()
    {
        if (lineIndex < Lines.Length)
        {

            string text = Lines[lineIndex];
            // Lines and TextDuration are read by the same index, so TextDuration needs at least as
            // many entries as Lines.
            float duration = TextDuration[lineIndex];

            if (Character.mumble != null)
            {
                Character.PlayMumble(duration);
            }
            if (!DoNotPlayTalkAnim)
            {
                Character.PlayTalkAnimation();

            }if (tapToContinue)
            {
                DialogPanelController.Instance.ShowDialog(Character, text, -1, setPortraitToLeft);
            }
            else 
            {
                DialogPanelController.Instance.ShowDialog(Character, text, duration,setPortraitToLeft);
            }

            // Deadlines add up from entry: with TextDelay 1 and durations 2 and 3, lines show at 1
            // and 3 seconds, and the action finishes once currentTime reaches 6.
            timeForNextLine += duration;
            lineIndex++;
        }
        else
        {
            Finish();
        }
    }

    private bool userTapped()
    {
		
        // GetMouseButtonDown is true only on the frame the button goes down, so holding it
        // advances a single line.
        if (Input.GetMouseButtonDown(0))
        {
            return true;
        }
        return false;
    }
}
