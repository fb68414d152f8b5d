using System;
using System.Collections.Generic;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
namespace Alvavel.Libs.SceneFileManager
{
    /// <summary>
    /// 請求下載元件
    /// </summary>
    public class ContentDownloadRequest
    {
        /// <summary>
        /// Backing list stays null until Requesters is read.
        /// </summary>
        private List<Object> _requesters;
        
        /// <summary>
        /// 下載目的位置
        /// </summary>
        public string DestinationPath { get; set; }
        /// <summary>
        /// 下載來源位置
        /// </summary>
        public string SourceURLPath { get; set; }
        /// <summary>
        /// 下載(內容)類型
        /// </summary>
        public ContentType Type { get; set; }
        /// <summary>
        /// 下載(內容)ID
        /// </summary>
        public int ContentID { get; set; }
        /// <summary>
        /// 檔案大小
        /// </summary>
        public Int64 FileSize { get; set; }
        /// <summary>
        /// 會否下載
        /// </summary>
        public bool IsDownloaded { get; set; }
        /// <summary>
        /// 此下載請求之請求者list
        /// </summary>
        public IList<Object> Requesters
        {
            // Created on first read, so the getter never returns null and every caller shares the
            // same list; items are never removed here.
            get
            {
                if (_requesters == null)
                    _requesters = new List<Object>();
                return _requesters;
            }
        }
    }
}
