/*
 * Raises PropertyChanged synchronously on the caller's thread; does nothing when there are no
 * subscribers.
 */
using System.ComponentModel;

namespace EVTELIN.Terminal.UI
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
