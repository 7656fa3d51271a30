/*
 * Gates a store link behind a simple addition question. ShowParentalControl stores the
 * OpenCrossMarketing entry, activates the panel and fade and draws a question; each answer button
 * compares its label to the sum of the question's first two numbers, opening the store link and
 * hiding the panel if right, else showing TryAgain and drawing a new question. Instance is set
 * only in Start, which then deactivates the panel, so the object must start active for the static
 * calls to work.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentalControl : MonoBehaviour 
{
	
	public static ParentalControl Instance;
	
		[HideInInspector]
		public OpenCrossMarketing current;
    public Text question;
    public Text TryAgain;
    public Text answer1;
	public Text answer2;
	public Text answer3;
	public GameObject Fade;	
    private int[] lastQuestion;
    /// <summary>
    /// Each row is one question: the first two values are added and the last three are the button
    /// labels in order, so row {2, 3, 5, 4, 8} asks "2+3=?" and only button 1 is right.
    /// </summary>
    private int[][] questions = new int[][] { new int[] 
                                                { 2, 3, 5, 4, 8 }, 
                                                new int[] 
                                                { 3, 1, 4, 5, 2 }, 
                                                new int[]
                                                { 3, 2, 1, 5, 7 },
                                                new int[] 
                                                { 1, 2, 4, 3, 9},
                                                new int[] 
                                                { 4, 1, 2, 5, 7},
                                                new int[] 
                                                { 2, 7, 1, 5, 9},
                                                new int[] 
                                                { 4, 5, 2, 3, 9}};

    void Start() 
    {
        Instance = this;
        TryAgain.gameObject.SetActive(false);
        DontDestroyOnLoad(transform.parent.gameObject);
        gameObject.SetActive(false);
    }

    public bool IsVisible { get; set; }

    public void ClickedButton1()
    {
        if (answer1.text == (lastQuestion[0] + lastQuestion[1]).ToString())
        {
            CorrectAnswer();
        }
        else
        {
            TryAgain.gameObject.SetActive(true);
            GenerateQuestion();
        }
    }

    public void ClickedButton2()
    {
        if (answer2.text == (lastQuestion[0] + lastQuestion[1]).ToString())
        {
            CorrectAnswer();
        }
        else
        {
            TryAgain.gameObject.SetActive(true);
            GenerateQuestion();
        }
    }

    public void ClickedButton3()
    {
        if (answer3.text == (lastQuestion[0] + lastQuestion[1]).ToString())
        {
            CorrectAnswer();
        }
        else
        {
            TryAgain.gameObject.SetActive(true);
            GenerateQuestion();
        }
    }

    void CorrectAnswer()
    {
		current.OpenStoreLink();          
        HideParentalControl();
    }

    public void GenerateQuestion()
    {                      
        // Rows are compared by reference, so the loop retries only when the last row is drawn
        // again; the first call, with lastQuestion null, always ends at once, and each later draw
        // ends it with chance six in seven.
        int index;
        while(true)
        {
            index = Random.Range(0, questions.Length);
        
            if(questions[index] != lastQuestion)
            {
                lastQuestion = questions[index];
                question.text = lastQuestion[0] + "+" + lastQuestion[1] + "=?";
                                            
                answer1.text = lastQuestion[2].ToString();
				answer2.text = lastQuestion[3].ToString();
				answer3.text = lastQuestion[4].ToString();
                break;
            }
        } 
    }

    public void ShowParentalControl(OpenCrossMarketing c)
    {
        print("SHOW parental control");
        IsVisible = true;        
        // Writes go through Instance, so they reach the registered panel even when this method is
        // called on another component.
        ParentalControl.Instance.current = c;
        ParentalControl.Instance.gameObject.SetActive(true);
        ParentalControl.Instance.GenerateQuestion();
        ParentalControl.Instance.TryAgain.gameObject.SetActive(false);
        ParentalControl.Instance.Fade.SetActive(true);
    }

    public void HideParentalControl()
    {
        print("HIDE parental control");
        IsVisible = false;        
        ParentalControl.Instance.Fade.SetActive(false);
		ParentalControl.Instance.gameObject.SetActive(false);
    }
}
