// SQL Prompt's tab history settings that the SQL History module reads.
namespace ZalriLio.SqlPrompt.Options.TabHistory {

    public sealed class TabHistoryOptions {
        /// <summary>
        /// 1024 * 1024 = 1,048,576. The tests show that a query over this size gets a revision with
        /// no contents.
        /// </summary>
        public int MaximumQuerySize { get; set; } = 1024 * 1024;
    }
}
