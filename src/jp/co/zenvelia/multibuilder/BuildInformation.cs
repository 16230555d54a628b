namespace jp.co.zenvelia.multibuilder {

    /**
     * ビルド情報クラス.
     * ビルド時に設定した値を各ディレクトリに格納したクラスファイル.
     * ソースの書き換えが行われること以外の役割はありません.
     * 定数なので外部からは変更出来ません.
     */
    public static class BuildInformation {
        /**
         * 会社名
         */
        public static readonly string COMPANY_NAME = "lanvivia Inc.";

        /**
         * アプリ名
         */
        public static readonly string APP_NAME = "バカボンのQ";

        /**
         * バンドルID
         */
        public static readonly string BUNDLE_IDENTIFIER = "com.dalrenix.bakabon";

        /**
         * アプリバージョン
         */
        public static readonly string APP_VERSION = "1.0.1";

        /**
         * プラットフォーム名
         */
        public static readonly string PLATFORM_NAME = "unity-editor/unknown";

        /**
         * プラットフォーム名(単語ごとに大文字で記述した物)
         */
        public static readonly string PLATFORM_NAME_WITH_CAMELCASE = "Unity-Editor/Unknown";

        /**
         * ビルド日時
         */
        public static readonly string BUILT_DATE = "2018_0809";

        /**
         * ビルド日時(詳細版)(日本標準時)
         */
        public static readonly string BUILT_DATE_DETAIL = "2018/08/09 15:01:10";
    }

}
