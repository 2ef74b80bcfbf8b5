/*
 * Holds one row of transit gyro readings: nullable times, a time difference and amplitudes, plus
 * DMS text views. A binding list numbers and pre-fills each new row as the user adds it.
 */
using System.ComponentModel;
using BrireLix.Spatial;
using BrireLix.Survey.TemplateManager;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class TransitGyroItem
    {
        private int m_Number;
        private double? m_TransitTime;
        private double? m_SwingTime;
        private double? m_TimeDifference;
        private double? m_Amplitude;
        private double? m_MeanAmplitude;

        public TransitGyroItem()
        {
        }

        [TemplateFiller()]
        public int Number
        {
            get { return m_Number; }
            set { m_Number = value; }
        }

        [TemplateFiller()]
        public double? TransitTime
        {
            get { return m_TransitTime; }
            set { m_TransitTime = value; }
        }

        /// <summary>
        /// The only DMS view with a setter: entering text here replaces TransitTime, while the
        /// swing and difference views are read-only.
        /// </summary>
        [TemplateFiller()]
        public string TransitTimeDMS
        {
            get
            {
                return DMSExtensions.WriteDMS(m_TransitTime);
            }
            set
            {
                m_TransitTime = DMSExtensions.ReadDMS(value);
            }
        }

        [TemplateFiller()]
        public double? SwingTime
        {
            get { return m_SwingTime; }
            set { m_SwingTime = value; }
        }

        [TemplateFiller()]
        public string SwingTimeDMS
        {
            get
            {
                return DMSExtensions.WriteDMS(m_SwingTime);
            }
        }

        [TemplateFiller()]
        public double? TimeDifference
        {
            get { return m_TimeDifference; }
            set { m_TimeDifference = value; }
        }

        [TemplateFiller()]
        public string TimeDifferenceDMS
        {
            get
            {
                return DMSExtensions.WriteDMS(m_TimeDifference);
            }
        }

        [TemplateFiller()]
        public double? Amplitude
        {
            get { return m_Amplitude; }
            set { m_Amplitude = value; }
        }

        [TemplateFiller()]
        public double? MeanAmplitude
        {
            get { return m_MeanAmplitude; }
            set { m_MeanAmplitude = value; }
        }
    }

    public class TransitGyroItemList : BindingList<TransitGyroItem>
    {
        public TransitGyroItemList()
            : base()
        {
        }

        /// <summary>
        /// Runs when the list creates a row. The new row is numbered Count + 1, so numbering is
        /// 1-based. It takes the Amplitude of the row two places back: with three rows the new one
        /// is number 4 and copies row 2's amplitude, and with zero or one row the amplitude stays
        /// null.
        /// </summary>
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            int _count = Count;
            double? _amp = null;
            if (_count > 1)
                _amp = this[_count - 2].Amplitude;

            TransitGyroItem _item = new TransitGyroItem();
            _item.Number = _count + 1;
            _item.Amplitude = _amp;

            // Setting NewObject before calling the base lets AddNew use this row, while handlers
            // of the AddingNew event can still replace it.
            e.NewObject = _item;
            base.OnAddingNew(e);
        }
    }
}
