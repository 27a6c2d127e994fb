/*
 * Builds a message-list entry by copying chosen fields from a CheckedOffering at construction;
 * later changes to the struct value passed in do not reach it.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// メッセージの一覧に出すお知らせひとつ
    /// </summary>
    public class OfferMessage
    {
        public OfferMessage(CheckedOffering offering)
        {
            Id = offering.Id;
            OfferId = offering.OfferId;
            Title = offering.Title;
            Message = offering.Message;
            Model = offering.Model;
            Url = offering.ShowUrl;
            // The read flag is the inverse of UnRead, so an offering with UnRead true starts with
            // IsAlreadyRead false.
            IsAlreadyRead = !offering.UnRead;
            SendDate = offering.ShowTime;
        }

        public string Id { get; }
        public string OfferId { get; }
        public string Title { get; }
        public string Message { get; }

        /// <summary> お知らせの対象の機種(コンマ区切り) </summary>
        public string Model { get; }

        /// <summary> 開くページ </summary>
        public string Url { get; }

        public bool IsAlreadyRead { get; set; }

        /// <summary> 閲覧の記録をサーバーの記録にまとめた </summary>
        public bool IsMerged { get; set; }

        /// <summary> 出した日時 </summary>
        public string SendDate { get; }
    }
}
