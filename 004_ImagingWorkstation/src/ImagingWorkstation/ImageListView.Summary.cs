using System.Windows.Forms;
using ImagingWorkstation;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.IO.Compression;
using System.Data.OleDb;
using ImagingWorkstation.SampleCode;

namespace ImagingWorkstation
{
	/// <summary>
	/// 某次眼底筛查所有图片列表
	/// </summary>
	public partial class ImageListView : Form
	{
	}
}
