/*
 * Holds the status of one raw URL request: progress state, error kind, hash-check state, received
 * bytes and the WWW object doing the transfer. All fields are public and set by other code, and
 * the methods only read them. IsDone is true only at END, and HasError is true for any error other
 * than NONE.
 */
using UnityEngine;

namespace LanbeTix.Net
{
    public class UrlRequestRawHandler
    {
        // ステート
        public State state_;
        public enum State
        {
            INIT,
            REQUEST,
            END,
        };

        // リクエスト時エラー
        public Error error_;
        public enum Error
        {
            NONE,               // エラーなし
            CANT_REQUEST,       // リクエスト不可
            REQUEST_ERROR,      // リクエスト時エラー
        };

        // 最終アクセスハッシュチェック状態
        public HM_State hm_state_;
        public enum HM_State
        {
            WAIT,       // 未処理
            PROC,       // 処理中
            OK,         // ハッシュ正常
            FATAL,      // ハッシュ改竄など致命的
            RESEND,     // 再送
        };

        // 受信バイナリデータ
        public byte[] data_;

        // WWW
        public WWW www_;

        //---------------

        public bool IsDone()
        {
            return (state_ == State.END);
        }

        public bool HasError()
        {
            return (error_ != Error.NONE);
        }

        public UrlRequestRawHandler.Error GetError()
        {
            return error_;
        }

        /// <summary>
        /// WAIT, PROC and RESEND make both IsHmOK and IsHmFatal false, so neither check alone tells
        /// a pending hash check from a finished one.
        /// </summary>
        public bool IsHmOK()
        {
            return (hm_state_ == HM_State.OK);
        }

        public bool IsHmFatal()
        {
            return (hm_state_ == HM_State.FATAL);
        }
    }
}
