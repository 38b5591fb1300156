/*
 * Camera zoom settings deserialized from a property root, with zoomSteps and zoomCurrent as
 * attributes and one pointSteps element per depth shift. pauseMove is a run-time flag.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("property")]
public class CameraProperty {
		[XmlElement ("pointSteps")]
		public float[] pointSteps;

		[XmlAttribute("zoomSteps")]
		public int zoomSteps = 4;

		[XmlAttribute("zoomCurrent")]
		public int zoomCurrent = 2;

		public bool pauseMove = false;

		public static CameraProperty Build (TextAsset xml)
		{
				XmlSerializer serializer = new XmlSerializer (typeof(CameraProperty));
				return serializer.Deserialize (new StringReader (xml.text)) as CameraProperty;
		}

		public override string ToString ()
		{
			string pointS = string.Empty;
			foreach(float f in pointSteps){
				// Each value gets a leading comma, so 0.5 and 1 print as ,0.5,1.
				pointS += "," + f;
			}
				return string.Format ("[CameraProperty zoomSteps:{0}, zoomCurrent:{1}, pointSteps({2})]", zoomSteps, zoomCurrent, pointS);
		}
}
