/*
 * Catches Unity error and exception log messages and queued strings, slides a UI text panel into
 * view to show them, and emails the collected error records. Awake keeps the first instance alive
 * across scene loads and destroys the parent object of any later copy. A logged error is added to
 * the shared errors list, shown at once and sent as a bug report. Strings placed in errorQueue are
 * shown one at a time by Update, only while no box is active, and are stored without sending.
 * SendBug writes every stored record into one text body and then empties the list, so each report
 * covers only errors gathered since the previous one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine.UI;

public class ErrorBox : MonoBehaviour
{
    #region singleton
    public static ErrorBox instance;
    #endregion
    #region statics
	public static Queue<string> errorQueue;
	public static List<ErrorMessage> errors;
    #endregion
    #region unity edit

	public Text textBox;
    public float lerpTime;
    #endregion

	float showErrorYPosition = 298f;
    bool active;
    bool gameWasPaused;
    float startYPosition;
	RectTransform myRectTransform;
	bool hideStarted;
	/// <summary>
	/// Shown whenever ShowError gets a null or empty message, which is the case for every logged
	/// error.
	/// </summary>
	readonly string DEFAULT_MESSAGE = string.Format("Bug occured! {0} Notifying developers...", System.Environment.NewLine);

    #region unity methods
    void Awake()
    {
        if (instance == null)
        {
	        errorQueue = new Queue<string>();
	        errors = new List<ErrorMessage>();
            myRectTransform = GetComponent<RectTransform>();
            instance = this;
	        DontDestroyOnLoad(transform.parent.gameObject);
        }
        else
        {
            Destroy(transform.parent.gameObject);
        }
	}

	#region event handlers
	void OnEnable()
	{
		// Copies are destroyed in Awake and never get myRectTransform, so they must not read it or
		// subscribe to the log.
		if (instance != this)
			return;
		// The resting position read here is the hidden place that LerpBox slides between and
		// showErrorYPosition.
		startYPosition = myRectTransform.anchoredPosition.y;
		Application.logMessageReceived += Application_logMessageReceived;
	}
	void OnDisable()
	{
        Application.logMessageReceived -= Application_logMessageReceived;
    }

    void Application_logMessageReceived(string condition, string stackTrace, LogType type)
    {
	    if (type == LogType.Error || type == LogType.Exception)
	    {
		    errors.Add(new ErrorMessage
			    {
					levelPlayed = Application.loadedLevel,
					condition = condition,
					stackTrace = stackTrace,
					type = type
			    });
		    ShowError();
	    }
    }

	#endregion

    void Update()
    {
	    if (errorQueue.Count > 0 && !active)
	    {
            string message = errorQueue.Dequeue();
            // Queued messages are only recorded here; they go out with the next report that a
            // logged error triggers.
            errors.Add(new ErrorMessage { message = message});
            ShowError(message, false);
        }
    }
    #endregion

    #region public methods
    public void ShowError(string message = null, bool _sendBug = true)
    {
        active = true;
        if (!string.IsNullOrEmpty(message))
        {
            textBox.text = message;
        }
        else
        {
            textBox.text = DEFAULT_MESSAGE;
        }
        StartCoroutine(LerpBox(textBox.text.Length));
        if (_sendBug)
        {
            SendBug();
        }
    }

    /// <summary>
    /// Slides the box over lerpTime, waits 2 + messageLength / 20 seconds, then starts a hide pass
    /// of itself unless this pass was already a hide. Unscaled time keeps it moving while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator LerpBox(int messageLength, bool hideBox = false)
    {
	    hideStarted = hideBox;
        float timeSpent = 0f;
	    float totalTime = lerpTime;
	    float from;
	    float to;
	    if (hideBox)
	    {
		    from = showErrorYPosition;
		    to = startYPosition;
	    }
	    else
	    {
		    from = startYPosition;
		    to = showErrorYPosition;
	    }
        while ((timeSpent += Time.unscaledDeltaTime) < totalTime)
	    {
		    myRectTransform.anchoredPosition = new Vector2(myRectTransform.anchoredPosition.x, Mathf.Lerp(from, to, timeSpent / totalTime));
		    yield return null;
	    }
	    timeSpent = 0f;
	    // Clearing active only after the hide slide lets Update show the next queued message.
	    if (hideBox)
		    active = false;

	    // Integer division: a 45-character message waits 2 + 2 = 4 seconds.
	    totalTime = 2 + (messageLength / 20);
	    while ((timeSpent += Time.unscaledDeltaTime) < totalTime)
	    {
			yield return null;
	    }

	    // The hide pass sets hideStarted, so it ends here instead of chaining another hide.
	    if (!hideStarted)
		    StartCoroutine(LerpBox(messageLength, true));
    }

    public void HideBox()
    {
	    StopAllCoroutines(); // the shown message's timer would hide the next one early
	    StartCoroutine(LerpBox(0, true));
    }

	/// <summary>
	/// Each record adds its level index, any non-empty message, condition and stack trace, and the
	/// current time since level load rather than the time of the error.
	/// </summary>
	public void SendBug()
	{
		EmailSender sender = new EmailSender();
		StringBuilder sb = new StringBuilder();
		foreach (ErrorMessage error in errors)
		{
			sb.Append("Level played: ");
			sb.Append(error.levelPlayed);
			sb.AppendLine();
			if (!string.IsNullOrEmpty(error.message))
			{
				sb.Append(error.message);
				sb.AppendLine();
			}
			if (!string.IsNullOrEmpty(error.condition))
			{
				sb.Append(error.condition);
				sb.AppendLine();
			}
			if (!string.IsNullOrEmpty(error.stackTrace))
			{
				sb.Append(error.stackTrace);
				sb.AppendLine();
			}
			sb.Append("Time since level load: ");
			sb.Append(Time.timeSinceLevelLoad);
			sb.AppendLine();
		}
		sender.Send(sb.ToString());
		errors.Clear();
	}
	#endregion
	public struct ErrorMessage
	{
		public string message;
		public int levelPlayed;
		public string condition;
		public string stackTrace;
		public LogType type;

	}
}
