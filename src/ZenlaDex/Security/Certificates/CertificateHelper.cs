namespace ZenlaDex.Security.Certificates {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Security.Principal;
    using System.Security.AccessControl;
    using System.ServiceProcess;
    using System.Collections;
    using System.Reflection;
    using log4net;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Provides static helper methods to work with the <code>CertificateStore</code>.
    /// </summary>
    ///
    /// <remarks>
    /// This class cannot be inherited.
    /// </remarks>
    public sealed class CertificateHelper {
        #region Declarations

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        /// <summary>
        /// Finds all AD/AM instance names for the host.
        /// </summary>
        ///
        /// <return>
        /// A collection of <code>String</code> values which names all AD/AM instances on the host.
        /// </return>
        ///
        /// <remarks>
        /// To determine whether an AD/AM instance exists further, an additional lookup may be necessary.
        /// This is a limitation of the API and Windows 2000.
        /// </remarks>
        /// 
        public static ICollection<string> GetADAMInstances() {
            ServiceController serviceController;
            ServiceController[] serviceControllers = null;
            ICollection<string> collection = null;

            if (log.IsDebugEnabled)
                log.Debug("GetADAMInstances: finding AD/AM instance names");


            collection = new List<string>();
            serviceControllers = ServiceController.GetServices();

            for (int i = 0; i < serviceControllers.Length; i++) {
                // Matches services whose ServiceName starts with the case-sensitive prefix "ADAM_"
                // and is longer than 5 characters, so a service named exactly "ADAM_" is skipped.
                // The DisplayName is collected, not the ServiceName.
                serviceController = serviceControllers[i];

                // enumerate all AD/AM instances. Test against 'ADAM_' for every running service since substring makes execution slow.
                if (5 < serviceController.ServiceName.Length && serviceController.ServiceName.Substring(0, 5).Equals("ADAM_")) {
                    // ignore all other services; check appropriate service names
					collection.Add(serviceController.DisplayName);
					
					if (log.IsDebugEnabled)
						log.Debug("GetADAMInstances: found instance " + serviceController.DisplayName);
                }
            }

            foreach (ServiceController controller in serviceControllers)
                controller.Dispose();

            return (ICollection<string>)collection;
        }

        /// <summary>
        /// Returns an indicator whether every AD/AM instance has a certificate.
        /// </summary>
        /// <returns><code>true</code> if every AD/AM instance has a certificate, otherwise <code>false</code>.</returns>
        public static bool DoesEveryADAMInstanceHaveACertificate() {
            bool answer;
            IEnumerator<string> enumerator = null;
            ICollection<string> instances = null;
            string instance = null;

            instances = GetADAMInstances();
            // A host with no instances gives false.
            answer = (0 < instances.Count);

            enumerator = GetADAMInstances().GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    instance = enumerator.Current;

                    // Stops at the first instance without a certificate.
                    if (!CertificateHelper.DoesAdamInstanceHaveACertificate(instance)) {
                        answer = false;
                        break;
                    }
                }
            }

            finally {
                IDisposable disposable = enumerator as IDisposable;
                if (null !=  disposable)
                    disposable.Dispose();
            }

            if (log.IsDebugEnabled) {
                log.Debug(answer
                    ? "DoesEveryADAMInstanceHaveACertificate: all ADAM instances have a certificate"
                    : "DoesEveryADAMInstanceHaveACertificate: at least one instance does not have a certificate"
                    );
            }

            return answer;
        }

        /// <summary>
        /// Verifies the certificate status of an individual AD/AM instance.
        /// </summary>
        /// <param name="instance">
        /// Instance name to verify.
        /// </param>
        /// <returns><code>true</code> on success, otherwise <code>false</code>.</returns>
        ///
        /// <remarks>
        /// The instance name is expected to be one of the values returned by <code>GetADAMInstances()</code>.
        /// </remarks>
        public static bool DoesAdamInstanceHaveACertificate(string instance) {
            string resultString;
            bool answer;
            AdamCertificate adamCertificate = null;

            // The name is formatted into the "ADAM_{0}\MY" store name by AdamCertificate.
            adamCertificate = new AdamCertificate(instance);
            // True when the instance store holds at least one certificate of any kind.
            answer = (0 < adamCertificate.Count);

            if (log.IsDebugEnabled) {
                resultString =
                    answer
                        ? "DoesAdamInstanceHaveACertificate: the instance '{0}' has a certificate"
                        : "DoesAdamInstanceHaveACertificate: the instance '{0}' does not have a certificate";
                log.Debug(string.Format(resultString, instance));
            }

            return answer;
        }
    }
}
