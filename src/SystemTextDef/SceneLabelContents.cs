/*
 * Scene header label. Entries are looked up by transit mode, and labelContentsData keeps the text
 * now shown so that IsChangeHeaderText can detect a change. SetSceneLabel writes the same text to
 * both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SystemTextDef
{
	/// <summary>
	/// ヘッダーのラベルとヘルプボタン
	/// </summary>
	public class SceneLabelContents : MonoBehaviour
	{
		public List<SceneLabelContentsAsset> labelContentsAssets = new List<SceneLabelContentsAsset>();
		public UILabel label;
		public GameObject helpButton;
		public TextureString helpTextureString;
		public SceneLabelContentsData labelContentsData;

		public SceneLabelContentsAsset GetLabelContentsData(TransitMode mode)
		{
			// Find returns the first entry for the mode, or null if there is none.
			return labelContentsAssets.Find(data => data.transitMode == mode);
		}

		public void ResetLabelText()
		{
			label.text = "";
			labelContentsData.labelText = null;
		}

		public bool IsDisableHeader(SceneLabelContentsAsset data)
		{
			return string.IsNullOrEmpty(data.labelText);
		}

		/// <summary>
		/// テキストを変えるラベルで、表示中と違う
		/// </summary>
		public bool IsChangeHeaderText(SceneLabelContentsAsset data)
		{
			return data.isChange && data.labelText != labelContentsData.labelText;
		}

		/// <summary>
		/// モードのラベルを表示する (ラベルが無ければ空)
		/// </summary>
		public void SetSceneLabel(TransitMode mode)
		{
			SceneLabelContentsAsset data = GetLabelContentsData(mode);
			// A mode with no entry shows an empty label and records "", not the null that
			// ResetLabelText leaves.
			label.text = labelContentsData.labelText = data != null ? data.labelText : "";
		}
	}
}
