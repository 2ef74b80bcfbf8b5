// Stand-in for Excel.FinancialFunctions (not served): the annuity functions of Excel's
// financial set (PMT, PV, FV, NPV), as QubeXL scripts call them through "Financial".
using System;
using System.Linq;

namespace Excel.FinancialFunctions
{
    public enum PaymentDue { EndOfPeriod = 0, BeginningOfPeriod = 1 }

    public static class Financial
    {
        public static double Pmt(double rate, double nper, double pv, double fv, PaymentDue typ)
        {
            if (rate == 0)
                return -(pv + fv) / nper;
            var f = Math.Pow(1 + rate, nper);
            return -(rate * (fv + pv * f)) / ((1 + rate * (int)typ) * (f - 1));
        }

        public static double Pv(double rate, double nper, double pmt, double fv, PaymentDue typ)
        {
            if (rate == 0)
                return -(fv + pmt * nper);
            var f = Math.Pow(1 + rate, nper);
            return -(fv + pmt * (1 + rate * (int)typ) * (f - 1) / rate) / f;
        }

        public static double Fv(double rate, double nper, double pmt, double pv, PaymentDue typ)
        {
            if (rate == 0)
                return -(pv + pmt * nper);
            var f = Math.Pow(1 + rate, nper);
            return -(pv * f + pmt * (1 + rate * (int)typ) * (f - 1) / rate);
        }

        public static double Npv(double rate, double[] values) =>
            values.Select((v, i) => v / Math.Pow(1 + rate, i + 1)).Sum();
    }
}
