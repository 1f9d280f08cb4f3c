/*
 * Runs a crystal ball screen where the player types a question and gets a random answer loaded
 * from a language-specific XML resource. Start caches the buttons and animator, loads the answers
 * and localizes the labels. Asking then starts a timed chain: RevealAnswer runs 3 s later, and it
 * schedules TryAgainButtonAppear 1.5 s after that. ButtonTryAgainClicked restores the input for
 * another round. Invoke finds these methods by their string names, so renaming them without
 * updating the strings stops the chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class S12_CrystalBall : MonoBehaviour
{
    public GameObject crystalBallObject;
    public TextMeshProUGUI answerText;
    public InputField inputField;
    public ParticleSystem glow;
    public ParticleSystem central;
    public ParticleSystem smoke;

    private Animator answerAnimator;
    /// <summary>
    /// Filled by LoadXMLs and must hold at least one entry, because RevealAnswer indexes it
    /// directly.
    /// </summary>
    private List<string> answers;
    private string currentQuestion;
    private string previousQuestion = string.Empty;
    private int lastSelectedTextIndex = -1;
    private Vector3 originalBallScale;
    private Vector3 zoomedScale;
    private Button askQuestionButton;
    private Button tryAgainButton;
    private bool firstQuestion = true;

    // Start is called before the first frame update
    void Start()
    {
        GlobalVariables.currentModule = "CrystalBall";
        askQuestionButton = transform.Find("ButtonsBottom/ButtonAsk").GetComponent<Button>();
        tryAgainButton = transform.Find("ButtonsBottom/ButtonTryAgain").GetComponent<Button>();
        answerAnimator = answerText.transform.parent.GetComponent<Animator>();
        // Must run before any answer is revealed, and after the button lookups above, since
        // RefreshTexts reads askQuestionButton.
        LoadXMLs();
        EscapeButtonManager.Instance.ResetLocations();
        RefreshTexts();
    }

    private void LoadXMLs()
    {
        // For a language code X the path is CrystalBall/CrystalBall_X; if no such resource exists,
        // txtAsset is null and the next line throws.
        TextAsset txtAsset = Resources.Load("CrystalBall/CrystalBall_" + LanguageManager.selectedLanguage) as TextAsset;
        XElement xDoc = XElement.Parse(txtAsset.text);
        IEnumerable<XElement> elements = xDoc.Elements();
        answers = new List<string>();
        // Only direct children named CrystalBall are kept, in document order, and each contributes
        // its full text Value.
        for (int i = 0; i < elements.Count(); i++)
        {
            if (elements.ElementAt(i).Name.ToString().Equals("CrystalBall"))
            {
                answers.Add(elements.ElementAt(i).Value);
            }
        }
    }

    public void ButtonAskQuestionClicked()
    {
        // Only an exactly empty string is rejected; whitespace-only input still counts as a
        // question.
        if (inputField.text.Equals(string.Empty))
        {
            // no text on input field
            inputField.GetComponent<Image>().color = Color.red;
        }
        else
        {
                // Locking the button and field during the 3 s wait stops a second click from
                // queuing another RevealAnswer.
                askQuestionButton.interactable = false;
                inputField.GetComponent<Image>().color = Color.white;
                inputField.interactable = false;
                glow.gameObject.SetActive(true);
                central.gameObject.SetActive(true);
            
                Invoke("RevealAnswer", 3f);
        }
    }

    private void RevealAnswer()
    {
        // The integer overload excludes the maximum, so with 5 answers the index is 0 to 4, and
        // the same answer can repeat.
        int answerIndex = Random.Range(0, answers.Count);
        answerText.text = answers[answerIndex];
        glow.gameObject.SetActive(false);
        central.gameObject.SetActive(false);
        smoke.gameObject.SetActive(true);

        // Play animation 
        answerAnimator.Play("AnswerTextArrival");

        Invoke("TryAgainButtonAppear", 1.5f);
    }

    private void TryAgainButtonAppear()
    {
        tryAgainButton.gameObject.SetActive(true);
    }

    public void ButtonTryAgainClicked()
    {
        // Reverses the locks set in ButtonAskQuestionClicked and the smoke shown in RevealAnswer.
        tryAgainButton.gameObject.SetActive(false);
        askQuestionButton.interactable = true;
        inputField.interactable = true;
        inputField.text = string.Empty; // clear text
                                        // Play animation 
        answerAnimator.Play("AnswerTextDeparting");
        smoke.gameObject.SetActive(false);
    }

    public void BackToMenu()
    {
        S0_MainMenu.diaryPrepared = true;
        // The scene change is requested only when LoadMainMenu sets sceneToLoad 0.1 s later; the
        // transition plays only if ads are not removed and transitions are allowed.
        Invoke("LoadMainMenu", 0.1f);
        if (!GlobalVariables.removeAdsBought && Transition.allowTransition)
        {
            Transition.canPlayInterstitial = true;
            Transition.Instance.PlayTransition();
        }
        SoundManager.Instance.Play_ButtonClick();
    }

    private void LoadMainMenu()
    {
        GlobalVariables.sceneToLoad = "S0_MainMenu";
    }

    public void OpenMoreApps()
    {
        transform.Find("PopUps/PopUpCrossPromotionOfferWall").gameObject.SetActive(true);
        // Storing the old location lets the escape handling return there from the offer wall.
        EscapeButtonManager.Instance.previousLocation = EscapeButtonManager.Instance.currentLocation;
        EscapeButtonManager.Instance.currentLocation = EscapeButtonManager.LocationType.OfferWall;
        SoundManager.Instance.Play_ButtonClick();
    }

    private void RefreshTexts()
    {
        // The child indices depend on the hierarchy order under each object.
        SetTextAndFont(inputField.transform.GetChild(0).GetComponent<Text>(), LanguageManager.enterYourQuestion);
        SetTextAndFont(askQuestionButton.transform.GetChild(1).GetComponent<Text>(), LanguageManager.ask);
        SetTextAndFont(transform.Find("PopUps/PopUpCrossPromotionOfferWall/AnimationHolder/Body/Header/Text").GetComponent<Text>(), LanguageManager.moreApps);
        SetTextAndFont(transform.Find("ButtonsBottom/ButtonMoreApps/Text").GetComponent<Text>(), LanguageManager.moreApps);
    }

    private void SetTextAndFont(Text textComponent, string textToSet)
    {
        textComponent.text = textToSet;
        // Applying the current language's font together with the text keeps the glyphs matched to
        // the language.
        textComponent.font = LanguageManager.currentFont;
    }
}
