// Stand-in for the CRI Mana movie viewer (CRIWARE): holds the render queue and the object it would draw the movie on; plays nothing.
using UnityEngine;

public class CriMovieViewer : MonoBehaviour
{
	public int startingRenderQueue;
	public GameObject cacheObj { get { return gameObject; } }
}
