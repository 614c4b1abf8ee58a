// Stand-in for the application server's voice comment service (VoiceCommentService.asmx), a plain POST that the
// client's VoiceInfoManager calls with its request type in a header: SendVoiceComment stores the posted wave
// file of a study (header ZenlaDex-StudyRef) and answers the new clip's SOP instance UID; GetVoiceComment answers the
// wave file of a UID (header requestObjectUID). The clips are kept in the data folder under voicecomments/.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace AppServer
{
	public class VoiceCommentServiceHandler
	{
		private readonly string folder;

		public VoiceCommentServiceHandler(string dataFolder)
		{
			folder = Path.Combine(dataFolder, "voicecomments");
		}

		public byte[] Answer(HttpListenerRequest request, NameValueCollection headers)
		{
			switch (request.Headers["ZenlaDex-VoiceCommentRequestType"])
			{
				case "SendVoiceComment":
					long studyRef = long.Parse(request.Headers["ZenlaDex-StudyRef"]);
					string uid;
					lock (this)
					{
						Directory.CreateDirectory(folder);
						uid = "1.2.826.0.1.3680043.2.1." + studyRef + ".9." + (Directory.GetFiles(folder).Length + 1);
						using (FileStream file = File.Create(Path.Combine(folder, uid + ".wav")))
							request.InputStream.CopyTo(file);
					}
					return Encoding.ASCII.GetBytes(uid);
				case "GetVoiceComment":
					string requested = Path.GetFileName(request.Headers["requestObjectUID"]);
					return File.ReadAllBytes(Path.Combine(folder, requested + ".wav"));
				default:
					throw new NotSupportedException("The stand-in server does not answer the voice comment request " + request.Headers["ZenlaDex-VoiceCommentRequestType"]);
			}
		}
	}
}
