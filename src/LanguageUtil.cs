using UnityEngine;

/// <summary>
/// 言語で表示を切り替えるUIの基底
/// </summary>
public class LanguageUtil : MonoBehaviour
{
}
