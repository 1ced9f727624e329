/*
 * Filter that handles only objects whose objecttype is "file" and passes all others through
 * unchanged. It rebuilds the path from the drive label, directory and file name, then loads that
 * file as an image to record its pixel width and height. It also tags the object with mediatype
 * "image".
 */
using System;
using System.Collections.Specialized;
using System.Drawing;

namespace Jalrivio.BackBone.Filters {
	public class ImageFilter : IFilter {
		public NameValueCollection Filter(NameValueCollection input) {
			if(input["objecttype"] != "file") return input;
			string file = input["drivelabel"] + ":" + input["directory"] + "\\" + input["filename"];
			input["width"] = "0";
			input["height"] = "0";
			// A file that can't be read as an image keeps 0 x 0.
			try {
				using(Image image = Image.FromFile(file)) {
					input["width"] = image.Width.ToString();
					input["height"] = image.Height.ToString();
				}
			} catch(Exception) { }
			input["mediatype"] = "image";
			return input;
		}

		/// <summary>
		/// Each schema value is a "type;description" string.
		/// </summary>
		public NameValueCollection GetSchema() {
			NameValueCollection s = new NameValueCollection();
			s["width"] = "int;Width of the image in pixels";
			s["height"] = "int;Height of the image in pixels";
			s["mediatype"] = "string;Type of the retrieved media";
			return s;
		}

		/// <summary>
		/// The parameter is ignored.
		/// </summary>
		public ImageFilter(string param) { }
	}
}
