// Stand-in for the GAF Flash-animation plug-in: a movie clip that counts its frames.
using UnityEngine;

namespace GAF.Core
{
	public class GAFMovieClip : MonoBehaviour
	{
		/// <summary>Plays from frame 1, one frame per Update.</summary>
		public uint currentFrameNumber = 1;
		bool playing = true;

		void Update()
		{
			if (playing) currentFrameNumber++;
		}
		public void gotoAndPlay(uint frameNumber)
		{
			currentFrameNumber = frameNumber;
			playing = true;
		}
	}
}
