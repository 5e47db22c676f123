using System;

namespace Klotoida
{
    /// <summary>
    /// Adaptive Simpson integration that doubles the number of samples at each level.
    /// </summary>
    public class SimpsonIntegrator
    {
        // Glavni metod za Simpsonovu integraciju
        public static double Integrate(Func<double, double> f, double a, double b, double desiredRelativeError)
        {
            // Aproksimiramo maksimalan broj poziva funkcije, da ne bismo predugo računali
            int log2MaxFunctionEvals = 20;
            // The evaluation count tops out at about 2^20 + 1 when the result never converges.
            int functionEvalsUsed;
            double estimatedError;
            return Integrate(f, a, b, desiredRelativeError, log2MaxFunctionEvals, out functionEvalsUsed, out estimatedError);
        }

        // Overload metode sa dodatnim parametrima.
        public static double Integrate(Func<double, double> f, double a, double b, double relativeErrorTolerance, int log2MaxFunctionEvals, out int functionEvalsUsed, out double estimatedError)
        {
            double integral = 0;
            double previousTrapezoidalSum = 0;
            double previousIntegral = 0;
            double trapezoidalSum = 0;
            double endpointSum = 0;

            functionEvalsUsed = 0; // broj upotrebljenih funkcijskih poziva
            estimatedError = double.MaxValue; // procenjeni relativni error

            // Petlja koja postepeno poboljšava aproksimaciju
            for (int l = 0; l <= log2MaxFunctionEvals; l++)
            {               
                if (l == 0) // Započetak - samo krajnje tačke
                {
                    endpointSum = f(a) + f(b);
                    functionEvalsUsed = 2;
                    integral = endpointSum * 0.5 * (b - a); // Trapezno pravilo za prvi korak
                }
                else
                {
                    // Level l adds the midpoints of the previous intervals: 1, 2, 4 … new samples.
                    int evalsThisLevel = 1 << (l - 1); // 2^(l-1)
                    trapezoidalSum = 0;

                    // Corektna srednja tacka u svakom segmentu
                    double evalSpacing = (b - a) / evalsThisLevel;
                    double x = a + 0.5 * evalSpacing; // prva srednja tačka

                    // Obilazak svih tačaka za ovaj nivo
                    for (int i = 0; i < evalsThisLevel; i++)
                        trapezoidalSum += f(x + i * evalSpacing);

                    functionEvalsUsed += evalsThisLevel;

                    // Novi trapezni zbir za ovu iteraciju
                    trapezoidalSum *= 4;

                    // Ažuriranje zbira krajnjih tačaka za tačnost
                    endpointSum += trapezoidalSum - 0.5 * previousTrapezoidalSum;

                    // Dodati korekcioni faktor
                    integral = endpointSum * (b - a) / ((1 << l) * 3);

                    // Aproksimiranje greške počevši od petog nivoa
                    if (l >= 5) // minimalni nivo za procene error-a - nivo 5
                    {
                        estimatedError = Math.Abs(integral - previousIntegral);

                        // Provera konvergencije
                        if (estimatedError <= relativeErrorTolerance * Math.Abs(previousIntegral))
                            return integral;
                    }

                    // Sačuvati trenutni trapezni zbir i integral kao vrednosti za sledeću iteraciju
                    previousTrapezoidalSum = trapezoidalSum;
                    previousIntegral = integral;
                }
            }

            return integral; // Vraca se poslednji izračunati integral kao aproksimaciju
        }
    }
}
