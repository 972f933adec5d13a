/*
 * Checks a posted ASP.NET file upload as an image and saves it under the application root with a
 * name built from the current time. Callers set the allowed types, size limit, target folder and
 * URL prefix through the properties before calling UploadPic. UploadPic then checks the MIME type,
 * the size and the extension, in that order. Each rejection writes an alert script and ends the
 * response. On success, the name with the URL prefix is left in _NewFileName for the caller.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DrabeTra;

/// <summary>
///UploadFilePic 的摘要说明
/// </summary>
public class UploadFilePic
{
	private int fileLength = 0;
	private string picType = "";
	private string dirUrl = "";
	private string NewFileName = "";
	private string weburl = "";

	public UploadFilePic()
	{
	}

	public string _PicType
	{
		set
		{
			this.picType = value;
			if (picType == "")
			{
				picType = "JPEG";
			}
		}

	}

	public string _dirUrl
	{
		set
		{
			this.dirUrl = value;
		}
	}

	public string _weburl
	{
		get
		{
			return weburl;
		}
		set
		{
			this.weburl = value;
		}
	}

	public int FileLength
	{
		get
		{
			//设为1024k

			if (fileLength != 0)
			{ return this.fileLength; }
			// When no limit has been set, the limit is 1 MB (1048576 bytes).
			return 1024 * 1024;
		}
		set
		{
			// The value is given in kilobytes and stored in bytes: setting 200 stores 204800,
			// which the size alert shows back as 200kb.
			this.fileLength = value * 1024;
		}
	}

	public string _NewFileName
	{
		get
		{
			return this.NewFileName;
		}
		set
		{
			this.NewFileName = value;
		}
	}

	/**
	 *图片上传步骤：
	 **1.抓取上传文件的长度
	 **2.判断上传文件类型是否为图像
	 **3.判断合法格式
	 **4.判断大小文件合不合法如合法就拷贝文件
	 **5.重命名文件
	 * */
	public void UploadPic(System.Web.UI.WebControls.FileUpload FileUpload1)
	{

		string FileName;
		string ExtensionName;
		string NewFileName;
		int myfilelength = 0;
		FileName = FileUpload1.FileName; //从用户机器上抓取上传文件的路径
		myfilelength = FileUpload1.PostedFile.ContentLength; //获取长度
		string CT = FileUpload1.PostedFile.ContentType;
		// Keeps only the major MIME type, so "image/png" becomes "image".
		CT = CT.Split('/')[0];
		//判断是否为图片
		if (CT.CompareTo("image") != 0)
		{
			HttpContext.Current.Response.Write("<script>alert('图片只支持－－－" + picType + "');history.back();</script>");
			HttpContext.Current.Response.End();
		}



		if (myfilelength > this.FileLength)
		{
			HttpContext.Current.Response.Write("<script>alert('图片大小超出范围,只允许上传的大小为" + this.FileLength / 1024 + "kb');history.back();</script>");
			HttpContext.Current.Response.End();
		}

		// With no dot, myDot is -1, so the whole file name in upper case becomes the extension.
		int myDot = FileName.LastIndexOf(".");
		ExtensionName = FileName.Substring(myDot + 1).ToUpper();

		string[] allowedTypes = DrabeTra_fc.ret_Arry(picType, '|');
		if (allowedTypes == null)
		{
			// Falls back to the configured type, or to JPEG when none was set.
			allowedTypes = new string[] { picType == "" ? "JPEG" : picType };
		}
		bool typeAllowed = false;
		if (allowedTypes != null)
		{
			for (int i = 0; i < allowedTypes.Length; i++)
			{
				if (ExtensionName.CompareTo(allowedTypes[i].ToUpper()) == 0)
				{
					typeAllowed = true; break;
				}
			}
			if (typeAllowed == false)
			{
				HttpContext.Current.Response.Write("<script>alert('图片只支持－－－" + picType + "');history.back();</script>");
				HttpContext.Current.Response.End();
			}
		}

		//修改下新文件为全局变量，如用的文章图片上传则赋值到新闻中
		NewFileName = this.sjname() + "." + ExtensionName;  //得到新的文件名
		// The field gets the weburl prefix, while the disk path below uses dirUrl instead.
		this.NewFileName = this.weburl+NewFileName;
		string Address_new = HttpContext.Current.Server.MapPath("~") + this.dirUrl + NewFileName;

		FileUpload1.PostedFile.SaveAs(Address_new);	
	}


	/// <summary>
	/// Builds a 17-digit name from local time: year, then zero-padded month, day, hour, minute,
	/// second and three-digit milliseconds.
	/// </summary>
	public string sjname()
	{
		string[] parts = new string[7];

		parts[0] = DateTime.Now.Year.ToString();
		parts[1] = DateTime.Now.Month.ToString("00");
		parts[2] = DateTime.Now.Day.ToString("00");
		parts[3] = DateTime.Now.TimeOfDay.Hours.ToString("00");
		parts[4] = DateTime.Now.TimeOfDay.Minutes.ToString("00");
		parts[5] = DateTime.Now.TimeOfDay.Seconds.ToString("00");
		parts[6] = DateTime.Now.TimeOfDay.Milliseconds.ToString("000");

		return string.Concat(parts);
	}


}
