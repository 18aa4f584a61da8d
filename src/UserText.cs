/*
 * Holds startup and system UI strings, loaded by Init from the "PkgBytes/UserText" binary and
 * indexed by Label position. Each record stores four strings, and Init keeps the one that matches
 * CommonData.Language, so CommonData must be initialized first. Calling Init again rereads the
 * file with the current language. The properties throw until Init has run, because list_ is null.
 */
using UnityEngine;
using Garrimex;

public static class UserText
{
    /// <summary>
    /// Each member's position is the record index its property reads, so the order follows the
    /// file's records. LENGTH only counts the labels.
    /// </summary>
    private enum Label
    {
        YES,
        NO,
        BACK,
        OK,
        START_UP_PACKAGE,
        START_UP_MAINTENANCE,
        START_UP_UPDATE_CHECK,
        START_UP_UPDATE_YES,
        FULLINSTALL_LOADING,
        WEB_NORMAL_ERROR_TEXT,
        WEB_NORMAL_ERROR_BTN,
        WEB_API_ERROR_TEXT,
        WEB_API_ERROR_BTN1,
        WEB_API_ERROR_BTN2,
        WEB_RESTART_TEXT,
        WEB_USER_ERROR_TEXT,
        WEB_USER_CREATE_ERROR_TEXT,
        WEB_RETRY_ERROR_TEXT,
        WEB_USER_WARNNING_TEXT,
        WEB_USER_BAN_TEXT,
        SHARE_URL,
        QUIT_TEXT,
        QUIT_YES,
        QUIT_NO,
        QUIT_CLOSE,
        LENGTH
    }

    private class Item
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Sized by the count read from the file, not by LENGTH, so a label whose index is not below
    /// that count throws.
    /// </summary>
    private static Item[] list_ = null;

    public static string YES { get { return list_[(int)Label.YES].Text; } }
    public static string NO { get { return list_[(int)Label.NO].Text; } }
    public static string BACK { get { return list_[(int)Label.BACK].Text; } }
    public static string OK { get { return list_[(int)Label.OK].Text; } }

    public static string START_UP_PACKAGE { get { return list_[(int)Label.START_UP_PACKAGE].Text; } }
    public static string START_UP_MAINTENANCE { get { return list_[(int)Label.START_UP_MAINTENANCE].Text; } }
    public static string START_UP_UPDATE_CHECK { get { return list_[(int)Label.START_UP_UPDATE_CHECK].Text; } }
    public static string START_UP_UPDATE_YES { get { return list_[(int)Label.START_UP_UPDATE_YES].Text; } }
    public static string FULLINSTALL_LOADING { get { return list_[(int)Label.FULLINSTALL_LOADING].Text; } }
    public static string WEB_NORMAL_ERROR_TEXT { get { return list_[(int)Label.WEB_NORMAL_ERROR_TEXT].Text; } }
    public static string WEB_NORMAL_ERROR_BTN { get { return list_[(int)Label.WEB_NORMAL_ERROR_BTN].Text; } }
    public static string WEB_API_ERROR_TEXT { get { return list_[(int)Label.WEB_API_ERROR_TEXT].Text; } }
    public static string WEB_API_ERROR_BTN1 { get { return list_[(int)Label.WEB_API_ERROR_BTN1].Text; } }
    public static string WEB_API_ERROR_BTN2 { get { return list_[(int)Label.WEB_API_ERROR_BTN2].Text; } }
    public static string WEB_RESTART_TEXT { get { return list_[(int)Label.WEB_RESTART_TEXT].Text; } }
    public static string WEB_USER_ERROR_TEXT { get { return list_[(int)Label.WEB_USER_ERROR_TEXT].Text; } }
    public static string WEB_USER_CREATE_ERROR_TEXT { get { return list_[(int)Label.WEB_USER_CREATE_ERROR_TEXT].Text; } }
    public static string WEB_RETRY_ERROR_TEXT { get { return list_[(int)Label.WEB_RETRY_ERROR_TEXT].Text; } }
    public static string WEB_USER_WARNNING_TEXT { get { return list_[(int)Label.WEB_USER_WARNNING_TEXT].Text; } }
    public static string WEB_USER_BAN_TEXT { get { return list_[(int)Label.WEB_USER_BAN_TEXT].Text; } }
    public static string SHARE_URL { get { return list_[(int)Label.SHARE_URL].Text; } }
    public static string QUIT_TEXT { get { return list_[(int)Label.QUIT_TEXT].Text; } }
    public static string QUIT_YES { get { return list_[(int)Label.QUIT_YES].Text; } }
    public static string QUIT_NO { get { return list_[(int)Label.QUIT_NO].Text; } }
    public static string QUIT_CLOSE { get { return list_[(int)Label.QUIT_CLOSE].Text; } }

    public static void Init()
    {
        Garrimex.BinaryReader reader = new Garrimex.BinaryReader("PkgBytes/UserText");
        // Skips OriginData's fixed header before reading the record count.
        reader.Pos = OriginData.BYTES_HEADER;

        int len = reader.GetInt();
        list_ = new Item[len];

        for (int i = 0; i < len; i++)
        {
            Item item = new Item();

            // Slot order per record: 1 Japanese, 2 any other language, 3 Simplified or generic
            // Chinese, 4 Traditional Chinese. All four strings are always read so the reader stays
            // aligned on the next record. English, for example, keeps slot 2.
            if (CommonData.Language == SystemLanguage.Japanese)
            {
                item.Text = reader.GetString();
                reader.GetString();
                reader.GetString();
                reader.GetString();
            }
            else if (CommonData.Language == SystemLanguage.ChineseSimplified || CommonData.Language == SystemLanguage.Chinese)
            {
                reader.GetString();
                reader.GetString();
                item.Text = reader.GetString();
                reader.GetString();
            }
            else if (CommonData.Language == SystemLanguage.ChineseTraditional)
            {
                reader.GetString();
                reader.GetString();
                reader.GetString();
                item.Text = reader.GetString();
            }
            else
            {
                reader.GetString();
                item.Text = reader.GetString();
                reader.GetString();
                reader.GetString();
            }

            list_[i] = item;
        }
    }

    public static void OnDestroy()
    {
    }
}
