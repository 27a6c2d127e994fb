/*
 * Declares the list of offer messages, with adding, deleting, refreshing and optimizing.
 */
using System.Collections.ObjectModel;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メッセージの一覧
    /// </summary>
    public interface IOfferMessageHandlingService
    {
        ObservableCollection<OfferMessage> GetList();
        /// <summary>
        /// Update and Optimize return an int.
        /// </summary>
        int Update();
        bool Add(OfferMessage offerMessage);
        /// <summary>
        /// Delete takes the message ID as a string.
        /// </summary>
        bool Delete(string iD);
        int Optimize();
    }
}
