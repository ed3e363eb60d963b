// Stand-in for the ProgressBar asset's ProgressBarBehaviour: holds the value (0..100) and shows it on an Image's fill.
using UnityEngine;
using UnityEngine.UI;

namespace ProgressBar
{
	public class ProgressBarBehaviour : MonoBehaviour
	{
		private float value;

		public float Value
		{
			get { return value; }
			set
			{
				this.value = Mathf.Clamp(value, 0f, 100f);
				Image fill = GetComponentInChildren<Image>(true);
				if (fill != null)
					fill.fillAmount = this.value / 100f;
			}
		}
	}
}
