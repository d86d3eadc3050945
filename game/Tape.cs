/*
 * Audio tape. Start adds an AudioSource, picks the Spanish or English clip from the Language
 * component's audio setting, and formats the date string for display. Play and Stop set or clear
 * the character name on the main camera's Player. Play also records when the clip began and when
 * it will end. Update walks this tape's subtitle lines in order, adding one Subtitulos to the main
 * camera per line, and stops the tape once the end time passes. Visible tapes with the
 * Custom/ddUVOffsetRegion shader get the same band sweep as Item, with a fixed width of 30.
 */
using UnityEngine;

public class Tape : MonoBehaviour
{
	public string tapeCharacter = "Desconocido";//Main Character
	public string date = "1966-08-13 17:58";
	public string id = "1";//ID Cinta

	protected AudioSource tapeAudioSource;
	public AudioClip tapeClipEs;
	public AudioClip tapeClipEn;
	public System.DateTime date_time_object;
	protected string output_date;
	protected bool tapeIsPlaying = false;

    /// <summary>
    /// Index of the next subtitle line; Play resets it to 1.
    /// </summary>
    private int subId = 1;
    /// <summary>
    /// The time the clip would have started from position 0, so subtitle begin and end offsets add
    /// straight onto it.
    /// </summary>
    private float timePlay = 0;

    private Subtitulos subtitulos;

    private float timeSubtitle;

    private float posicion = 0;

    /// <summary>
    /// This is static and shared by every Tape, so starting another tape overwrites the end time
    /// that the others also check in Update.
    /// </summary>
    static float endTape = 0;

	void Start()
	{
        Language lenguaje = GameObject.FindGameObjectWithTag("scripts").GetComponent<Language>();
		tapeAudioSource = gameObject.AddComponent<AudioSource>();
		tapeAudioSource.playOnAwake = false;
        if (lenguaje.audioLang == Language.AudioLanguage.es)
        {
            tapeAudioSource.clip = tapeClipEs;
        }
        else
        {
            tapeAudioSource.clip = tapeClipEn;
        }

		//Sound effect null
		tapeAudioSource.dopplerLevel = 0;
		tapeAudioSource.bypassEffects = true;
		tapeAudioSource.priority = 0;

		date_time_object = GetDateTimeFromString(date);
		output_date = GetFinalOutputDateTime (date_time_object);
	}

	public void Play()
	{
		// Calling Play while the source is already playing does nothing.
		if (!tapeAudioSource.isPlaying)
		{		
			tapeAudioSource.Play();
			tapeIsPlaying = true;
			Player player = (Player)Camera.main.GetComponent("Player");
			player.changeCharacterName(tapeCharacter);
            // A paused clip resumes from where it stopped. For example, paused 12 s into a 60 s
            // clip and resumed at time 100 gives endTape 148 and timePlay 88.
            endTape = Time.time + tapeAudioSource.clip.length - tapeAudioSource.time;
            timePlay = Time.time - tapeAudioSource.time;
            // On a resume, Update moves subId past any line whose end has already passed, one line
            // per frame.
            subId = 1;
		}
	}

	/// <summary>
	/// endTape is left as it is; while paused, tapeIsPlaying is false so Update does not stop the
	/// tape, and Play recomputes endTape on resume.
	/// </summary>
	public void Pause()
	{
		if (tapeAudioSource.isPlaying)
		{
			tapeAudioSource.Pause();
			tapeIsPlaying = false;
		}
	}

	/// <summary>
	/// The character name is cleared whether or not this tape was playing.
	/// </summary>
	public void Stop()
	{
		tapeAudioSource.Stop();
		tapeIsPlaying = false;
		Player player = (Player)Camera.main.GetComponent("Player");
		player.changeCharacterName(string.Empty);
	}

	public string GetTapeCharacter()
	{
		return tapeCharacter;
	}

	public string GetOutputDateTime()
	{
		return output_date;
	}

	public bool isPlaying()
	{
		return tapeIsPlaying;
	}

	protected System.DateTime GetDateTimeFromString(string string_date)
	{

		System.DateTime result;

		result = new System.DateTime();

		// The input must match this pattern exactly: four-digit year, month, day, a space, then
		// 24-hour time.
		string format = "yyyy-MM-dd HH:mm";

		// With a null provider the current culture is used. If parsing fails, result is left at
		// DateTime's default value, and that is what gets formatted.
		System.DateTime.TryParseExact(string_date, format, null, System.Globalization.DateTimeStyles.None, out result);
		
		return result;
	}
	
	protected string GetFinalOutputDateTime(System.DateTime date_time)
	{                       
		// Uses the full month name from the current culture, and the extra spaces are kept in the
		// output.
		string output_date_time = date_time.ToString("MMMM  dd  yyyy   HH:mm", System.Globalization.CultureInfo.CurrentCulture);

		return output_date_time;                                                
	}

    void Update()
    {
        // Lines are processed only while the lookup for subId does not return the text [ERROR];
        // after that, no more subtitles appear for this play.
        if (tapeIsPlaying && Language.Instance.Subtitulo(id, subId, "text") != "[ERROR]")
        {

            // Begin and end are offsets in seconds from timePlay, looked up and parsed with the
            // current culture every frame.
            timeSubtitle = (timePlay + float.Parse(Language.Instance.Subtitulo(id, subId, "end")));
            if (Time.time <= timeSubtitle)
            {
                // One Subtitulos a line, added when the line begins; it removes itself when the line ends.
                if (subtitulos == null && Time.time >= timePlay + float.Parse(Language.Instance.Subtitulo(id, subId, "begin")))
                {
                    // For example, with timePlay 88, begin 2 and end 5, the line shows from 90 to
                    // 93. Unity's equality treats a destroyed Subtitulos as null, which lets the
                    // next line be added.
                    subtitulos = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<Subtitulos>();
                    subtitulos.texto = Language.Instance.Subtitulo(id, subId, "text");
                    subtitulos.timeAppear = timePlay + float.Parse(Language.Instance.Subtitulo(id, subId, "begin"));
                    subtitulos.timeDisappear = timePlay + float.Parse(Language.Instance.Subtitulo(id, subId, "end"));
                }
            }
            else
            {
                // Once the current line's end time has passed, move to the next line.
                subId++;
            }
        }

        // The stop comes from the computed endTape rather than from the AudioSource's state.
        if (tapeIsPlaying && endTape < Time.time)
        {
            Stop();
        }

        if (renderer == null)
            return;
        if (renderer.isVisible == false)
            return;
        if (renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
            return;

        // Mostrar
        if (posicion > 400)
            posicion = -30;
        // Like Item, the position climbs 200 units a second and restarts at -30 after 400, so one
        // cycle takes about 2.15 s.
        posicion += Time.deltaTime * 200.0f;
        if (posicion < 120)
        {
            // At position 90, _DisplayRegion is 0.5 and the band covers 90 to 120.
            renderer.material.SetFloat("_DisplayRegion", 2 - (posicion / 120) * 2);
            renderer.material.SetFloat("_RectMinY", posicion);
            renderer.material.SetFloat("_RectMaxY", posicion + 30);

            foreach (Transform child in GetComponentsInChildren<Transform>()) 
            {
                if (child.name == "Zippo_tapa")
                {
                    // The first child named Zippo_tapa fades from 0.5 down to -0.1 by position
                    // 120.
                    child.renderer.material.SetFloat("_DisplayRegion", 0.5f - (posicion / 200));
                    child.renderer.material.SetFloat("_RectMinY", posicion);
                    child.renderer.material.SetFloat("_RectMaxY", posicion + 30);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// If the tape uses the sweep shader, its three properties are zeroed on exit so no band is
    /// left set.
    /// </summary>
    void OnApplicationQuit()
    {
        if (renderer == null)
            return;
        if (renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
            return;

        renderer.material.SetFloat("_DisplayRegion", 0.0f);
        renderer.material.SetFloat("_RectMinY", 0.0f);
        renderer.material.SetFloat("_RectMaxY", 0.0f);
    }
}
