/*
 * Saves a screenshot from the editor context menu into a folder under Assets, creating the folder
 * first; SuperSize, from 1 to 10, multiplies the capture resolution.
 */
using UnityEngine;
using System.IO;

[ExecuteInEditMode]
public class Screenshoter : MonoBehaviour
{
	[Header("Путь куда сохранить")]
	public string Path = "/Screenshots/";
	[Header("Название файла")]
	public string NameScreenshotFile = "Screenshot";
	[Header("Расширение файла")]
	public FormatImage Format = FormatImage.png;
	[Header("Множитель размера выбранного раширения (Чем больше качество тем больше ждать пока сделается скриншот)"), Range(1,10)]
	public int SuperSize = 1;
	
	public enum FormatImage
	{
		jpeg,
		png,
		bmp,
	};
	[ContextMenu("Screenshot")]
	public void Screenshot()
	{
		Debug.Log(Application.dataPath);
		if(!Directory.Exists(Application.dataPath + Path))
			Directory.CreateDirectory(Application.dataPath + Path);
		
		// The file name is built from NameScreenshotFile and the enum name of Format, such as
		// Screenshot.png.
		Application.CaptureScreenshot("Assets/" + Path +NameScreenshotFile+ "." +Format.ToString(), SuperSize);
	}

}
