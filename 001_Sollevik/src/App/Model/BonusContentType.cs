namespace App.Model {

    /// <summary>
    /// ボーナス対象タイプ
    /// </summary>
    public enum BonusContentType {
        /// <summary>ルピ</summary>
        lupi,
        /// <summary>オーブ</summary>
        orb,
        /// <summary>おまけオーブ</summary>
        orb_additional,
        /// <summary>経験値</summary>
        exp,
        /// <summary>チェスト</summary>
        chest,
        /// <summary>アーティファクトBOXチェスト</summary>
        artifact,
        /// <summary>アイテムBOX</summary>
        item_bundle,
        /// <summary>アイテム</summary>
        item,
        /// <summary>マップ</summary>
        map,
        /// <summary>EP書</summary>
        ep,
        /// <summary>ルーン</summary>
        rune,
        /// <summary>ガチャチケット</summary>
        gacha_ticket,
        /// <summary>ギルドコイン</summary>
        guild_coin,
        /// <summary>ギルド経験値</summary>
        guild_exp,
        /// <summary>ギルドキー</summary>
        guild_key,
        /// <summary>ギルドチェスト</summary>
        guild_chest,
        //マイレージ用
        mileage,
        //ランダムボックス用
        random_box,
        //ランダム
        random
    }
}
