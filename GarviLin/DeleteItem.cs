namespace GarviLin
{
    /// <summary>
    /// One file queued in UnInstallMessageBox: the file on the card and, for a book, its cover.
    /// </summary>
    public class DeleteItem
    {
        private string filepath;
        private string fileEbookImagepath = string.Empty;
        private bool succses;

        public DeleteItem(string filepath)
        {
            this.filepath = filepath;
        }

        public string Filepath
        {
            get { return filepath; }
        }

        /// <summary>
        /// The cover on the card, or "" when the book has none.
        /// </summary>
        public string FileEbookImagepath
        {
            get { return fileEbookImagepath; }
            set { fileEbookImagepath = value; }
        }

        /// <summary>
        /// Set by UnInstallMessageBox once the file is gone.
        /// </summary>
        public bool Succses
        {
            get { return succses; }
            set { succses = value; }
        }
    }
}
