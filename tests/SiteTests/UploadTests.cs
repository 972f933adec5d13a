/*
 * Posts hand-built multipart bodies to CallPage through TestSite.Request and has UploadFilePic
 * take the FileUpload from inside the request. The response carries either "saved" and the new
 * name or UploadFilePic's refusal script, which the tests compare.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Xunit;

namespace SiteTests
{
    public class UploadTests
    {
        /// <summary>
        /// Posts a file of size bytes to CallPage's FileUpload, which UploadPic takes as a page
        /// of the site would (JPG or GIF, up to kb KB, into bin/upload/).
        /// </summary>
        private static string Upload(string fileName, string contentType, int size, int kb = 10)
        {
            // The boundary is "B". The empty __EVENTTARGET field comes first, then kb, which
            // carries the size limit into the request, then the file part with its name and
            // content type.
            string head = "--B\r\nContent-Disposition: form-data; name=\"__EVENTTARGET\"\r\n\r\n\r\n"
                + "--B\r\nContent-Disposition: form-data; name=\"kb\"\r\n\r\n" + kb + "\r\n"
                + "--B\r\nContent-Disposition: form-data; name=\"File1\"; filename=\"" + fileName + "\"\r\nContent-Type: " + contentType + "\r\n\r\n";
            // The file data is size bytes all of value 7, so the saved file can be compared byte
            // for byte.
            byte[] body = Encoding.ASCII.GetBytes(head).Concat(Enumerable.Repeat((byte)7, size)).Concat(Encoding.ASCII.GetBytes("\r\n--B--\r\n")).ToArray();
            return TestSite.Request(() =>
            {
                Directory.CreateDirectory(HttpContext.Current.Server.MapPath("~/bin/upload"));
                // FileLength comes from the posted kb field. A value of 0 falls back to the
                // default limit, as the second upload below shows.
                UploadFilePic upload = new UploadFilePic { _PicType = "JPG|GIF", _dirUrl = "/bin/upload/", _weburl = "/upload/", FileLength = int.Parse(HttpContext.Current.Request.Form["kb"]) };
                upload.UploadPic(CallPage.Current.File1);
                HttpContext.Current.Response.Write("saved " + upload._NewFileName + " ");
            }, body, "multipart/form-data; boundary=B");
        }

        [Fact]
        public void AnImageIsSavedUnderItsNewName()
        {
            string response = Upload("photo.jpg", "image/jpeg", 100);
            // The new name is digits with the extension in upper case, under the web path
            // /upload/.
            Assert.Matches("^saved /upload/[0-9]+\\.JPG ", response);
            // The name is the second space-separated word of the response, with the /upload/
            // prefix removed.
            string name = response.Split(' ')[1].Substring("/upload/".Length);
            Assert.Equal(Enumerable.Repeat((byte)7, 100), File.ReadAllBytes(Path.Combine(TestSite.Root, "bin/upload", name)));
            // With no size set, up to 1024 KB is taken.
            Assert.Matches("^saved /upload/[0-9]+\\.JPG ", Upload("photo.jpg", "image/jpeg", 20000, 0));
        }

        [Fact]
        public void OtherFilesAreRefused()
        {
            string wrongType = "<script>alert('图片只支持－－－JPG|GIF');history.back();</script>";
            Assert.Equal(wrongType, Upload("notes.txt", "text/plain", 10));
            Assert.Equal(wrongType, Upload("photo.png", "image/png", 10));
            // 10241 bytes is one byte over 10 × 1024 = 10240, so the 10 KB limit refuses it.
            Assert.Equal("<script>alert('图片大小超出范围,只允许上传的大小为10kb');history.back();</script>", Upload("big.jpg", "image/jpeg", 10241));
        }
    }
}
