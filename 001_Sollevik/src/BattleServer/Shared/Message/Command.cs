namespace BattleServer.Shared.Message
{
    /// <summary>
    /// 戦闘サーバで使うコマンドを<br />
    /// 番号持たせる名前を決めるのは将来的に消しやすくするため<br />
    /// </summary>
    public enum Command 
    {
        /// <summary>
        /// 未使用
        /// </summary>
        None = 0,
        /// <summary>
        /// エラー（クライアントに通知したいエラー）
        /// </summary>
        Error = 1,
        /// <summary>
        /// パーティーシンク同期
        /// </summary>
        PartySyncStateChange = 2,
        /// <summary>
        /// オートアタック状態
        /// </summary>
        AutoAttackEnabled = 3,
        /// <summary>
        /// スキル使用リクエスト
        /// </summary>
        SkillUse = 4,
        /// <summary>
        /// ハートビート生存確認
        /// </summary>
        HeartBeat = 5,
        /// <summary>
        /// ユーザー参加
        /// </summary>
        UserJoin = 6,
        /// <summary>
        /// クエスト続行
        /// </summary>
        QuestContinue = 7,
        /// <summary>
        /// クエスト帰還
        /// </summary>
        QuestRetire = 8,
        /// <summary>
        /// ステージ進行通知
        /// </summary>
        ChangeStage = 9,
        /// <summary>
        /// クエストロビーの状態を通知
        /// </summary>
        ChangeQuestLobbyState = 10,
        /// <summary>
        /// リードを付与
        /// </summary>
        AssignLeader = 11,
        /// <summary>
        /// GPSマッチ
        /// </summary>
        GPSMatching = 12,
        /// <summary>
        /// 招待参加 ON/OFF 切り替え
        /// </summary>
        InviteJoinEnabled = 13,
        /// <summary>
        /// クエストロビーの状態（設定含む）
        /// </summary>
        QuestLobbyState = 14,
        /// <summary>
        /// パーティ離脱
        /// </summary>
        Depart = 15,
        /// <summary>
        /// ウェーブ開始
        /// </summary>
        WaveStart = 16,
        /// <summary>
        /// ウェーブ更新
        /// </summary>
        WaveUpdate = 17,
        /// <summary>
        /// ウェーブ完了
        /// </summary>
        WaveResult = 18,
        /// <summary>
        /// クエストの終了通知(勝ち)
        /// </summary>
        QuestResult = 19,
        /// <summary>
        /// 全滅通知
        /// </summary>
        QuestAllDead = 20,
        /// <summary>
        /// 全滅時再挑戦中のステータスの復活同期
        /// </summary>
        QuestRevive = 21,
        /// <summary>
        /// サーバのSkillで更新されたターゲットの状態通達
        /// </summary>
        SkillUseServer = 22,
        /// <summary>
        /// 追加処理付きの実行番号
        /// </summary>
        SkillModule = 23,
        /// <summary>
        /// 敵HP変動（サーバ）
        /// </summary>
        UpdateHpServer = 24,
        /// <summary>
        /// 敵MP変動（サーバ）
        /// </summary>
        UpdateMpServer = 25,
        /// <summary>
        /// Ability更新
        /// </summary>
        UpdateAbilityServer = 26,
        /// <summary>
        /// クライアントでのヘイト操作
        /// </summary>
        UpdateHate = 27,
        /// <summary>
        /// チャット
        /// </summary>
        Chat = 28,

        /// <summary>
        /// 出港の準備ができたかどうかを、メンバーに伝える
        /// </summary>
        DepartPreparation = 29,
        /// <summary>
        /// 敵が誰を襲うか
        /// </summary>
        AttackTarget = 30,
        /// <summary>
        /// サーバに検証が終わったことを伝える
        /// </summary>
        MultiLinkPass = 31,
        /// <summary>
        /// クエストを早送りするかどうかを切り替える
        /// </summary>
        QuestTurbo = 32,
    }
}
