using System;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using LayeredSkin.EllipticView.Rendering;
using myTool;
using com.coin.common.dao;
using System.Diagnostics;
using System.Threading;
using com.common.utils;
using System.Security.Cryptography.X509Certificates;
using DevComponents.DotNetBar.Metro;
using com.coin.service;
using CydaBex.Forms;
using NBitcoin;
using System.Security.Cryptography;
using CydaBex.Service;
using WebSocketSharp;
using WebSocketSharp.Net;
using com.coin.common.kit;
using OriginCode;
using syvatia.center.service;
using DevComponents.Schedule.Model;
using DevExpress.XtraExport;
using log4net.Repository.Hierarchy;
namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {
        log4net.ILog log;
        public void preLoadData(String time) {
            log.Debug("preloadData  threadId:" + Thread.CurrentThread.ManagedThreadId);
            lockFn(null, time);
        }

    }


}
