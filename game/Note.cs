/*
 * Plain data holder for author, date and image, each exposed through a get/set property over a
 * private field, with no checks on the values.
 */
using UnityEngine;

public class Note {

	private string author;
	private string date;
	private Texture2D image;

	public string Author{
		get { return author; }
		set { author = value; }
	}

	public string Date{
		get { return date; }
		set { date = value; }
	}

	public Texture2D Image{
		get { return image; }
		set { image = value; }
	}

}
