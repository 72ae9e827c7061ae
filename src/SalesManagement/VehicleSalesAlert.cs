/*
 * Holds an alert's description and comments as change-notifying properties: each setter stores the
 * value, then calls OnPropertyChanged with that property's name, even when the value is unchanged.
 */
using Docmo_Common.Wpf.Infrastructure;

namespace RalleVik.SalesManagement
{
    public class VehicleSalesAlert : NotifierEntityBase
    {
        private string alertDescription;
        private string alertComments;

        public string AlertDescription
        {
            get { return alertDescription; }
            set { alertDescription = value; OnPropertyChanged("AlertDescription"); }
        }
        public string AlertComments
        {
            get { return alertComments; }
            set { alertComments = value; OnPropertyChanged("AlertComments"); }
        }
    }
}
