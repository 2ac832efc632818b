using UnityEngine;

public class Book : MonoBehaviour
{
	public int unreadPagesCount;
	public void GetPages() { }
}
