using System.Windows.Forms;
using ImagingWorkstation;
using ImagingWorkstation.GeneralForms;
using System.Data.SqlClient;
using DataAccess;
using System.Net.Sockets;
using System.IO.Compression;
using DevExpress.XtraPrinting;
using System.Data.OleDb;
using Telerik.WinControls;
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
