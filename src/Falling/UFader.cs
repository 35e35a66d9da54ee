using UnityEngine;
using UnityEngine.UI;


namespace Falling
{
	public class UFader : Polo.PoloBehaviour
	{

		public Image fadeImage;

		public void SetColor(Color c)
		{
		    // Sets the colour of the full-screen fade image directly, including its alpha.
		    fadeImage.color = c;
		}

	    // Update is called once per frame
	    void Update ()
	    {
		
	    }
	}
}
