/*
 * Two plain data holders. EbookDic groups a named list of Ebookitem entries under a path and keeps
 * a count. Ebookitem carries one book's local and SD-side file and image paths, plus its index,
 * size, type, information and write time as strings. The string indexer on EbookDic is the only
 * logic: it scans EbookList in order and returns the first item whose EbookSdPath matches exactly.
 * EbookCount is a separate field, and nothing here ties it to EbookList.Count.
 */
using System;
using System.Collections.Generic;

namespace GarviLin
{
    public class EbookDic
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string dicPath;

        public string DicPath
        {
            get { return dicPath; }
            set { dicPath = value; }
        }

        private List<Ebookitem> ebookList;

        public List<Ebookitem> EbookList
        {
            get { return ebookList; }
            set { ebookList = value; }
        }

        /// <summary>
        /// 如果有重复的返回null
        /// </summary>       
        public Ebookitem this[string ebookSdPath]         
        {
            // Linear scan using ordinal, case-sensitive string.Equals. With duplicate SD paths,
            // the item earliest in list order is returned. A null argument matches the first item
            // whose EbookSdPath is also null. A null ebookList throws NullReferenceException at
            // the foreach.
            get
            {                          
                foreach (Ebookitem item in this.ebookList)
                {                   
                    if (string.Equals(item.EbookSdPath, ebookSdPath))
                        return item;            
                }
                // Reached when the list is empty or no item's path matches.
                return null;
            }                 
        }

        /// <summary>
        /// Stored independently of ebookList; adding or removing items does not change it.
        /// </summary>
        private int ebookCount;

        public int EbookCount
        {
            get { return ebookCount; }
            set { ebookCount = value; }
        }

    }

    public class Ebookitem
    {
        private string ebookLocalPath;

        public string EbookLocalPath
        {
            get { return ebookLocalPath; }
            set { ebookLocalPath = value; }
        }
        private string imageLocalPath;

        public string ImageLocalPath
        {
            get { return imageLocalPath; }
            set { imageLocalPath = value; }
        }
        private string ebookSdPath;

        public string EbookSdPath
        {
            get { return ebookSdPath; }
            set { ebookSdPath = value; }
        }
        private string imageSdPath;

        public string ImageSdPath
        {
            get { return imageSdPath; }
            set { imageSdPath = value; }
        }
        /// <summary>
        /// A new item starts at -1 rather than 0 until Index is assigned.
        /// </summary>
        private int index = -1;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private string size;

        public string Size
        {
            get { return size; }
            set { size = value; }
        }
        private string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        private string information;

        public string Information
        {
            get { return information; }
            set { information = value; }
        }
        private string writeTime;

        public string WriteTime
        {
            get { return writeTime; }
            set { writeTime = value; }
        }
    }


}
