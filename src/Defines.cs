/*
 * Holds the tool's display name and its config file name as constants.
 */
namespace TORVETRO.Pochitter
{
    /// <summary>
    /// 一応定数定義クラス
    /// </summary>
    class Defines
    {
        public const string ConstStringToolName = "Pochitter!";
        public const string ConfigFilename = "Pochitter.cfg";
    }
}
