/*
 * Opens a certificate file together with its private key and chooses an extraction call from the
 * OID of the public key's algorithm. Each switch case fills its own static field through the
 * matching RSA, DSA or ECDsa extension, so that key is shared by every reader. An OID not listed
 * leaves all three fields unchanged.
 */
using RestSharp;
using RestSharp.Authenticators;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace KSeF
{
    public class GetCertKey
    {  
        /// <summary>
        /// These fields are static, so every constructor call overwrites the value that all other
        /// code reads.
        /// </summary>
        public static RSA keyrsa = null;
        public static DSA keydsa = null;   
        public static ECDsa keydecd = null;
        public GetCertKey(string plikpem)
        {
           
            var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(plikpem,"<CERTIFICATE_PASSWORD>");
            string keyOID = cert.PublicKey.Oid.Value;
            switch (keyOID)
            {
                case "1.2.840.113549.1.1.1":
                    keyrsa= System.Security.Cryptography.X509Certificates.RSACertificateExtensions.GetRSAPrivateKey(cert);                    
                    break;  
                  
                case "1.2.840.10040.4.1":
                    keydsa= System.Security.Cryptography.X509Certificates.DSACertificateExtensions.GetDSAPrivateKey(cert);                 
                    break;  
                
                case "1.2.840.10045.2.1":
                    keydecd=System.Security.Cryptography.X509Certificates.ECDsaCertificateExtensions.GetECDsaPrivateKey(cert);
                    break;                                  
            }                       
        }        
    }
}
