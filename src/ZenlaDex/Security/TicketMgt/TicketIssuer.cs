namespace ZenlaDex.Security.TicketMgt
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using log4net;

    using ZenlaDex.IO;

    using Security.Cryptography;

    /// <summary>
    /// Issues and renews tickets.
    /// </summary>
    internal class TicketIssuer : ITicketIssuer
    {
        private TicketPolicy ticketPolicy;
        private ITimeSource timeSource;
        private ITicketConsumer consumer;
        private IKeyProvider keyProvider;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="TicketIssuer"/> class.
        /// </summary>
        /// <param name="keyProvider">Provides access to encryption key to use.</param>
        /// <param name="timeSource">Source for the current UTC time.</param>
        /// <param name="policy">A ticket policy instance. This instance should not change during operation.</param>
        public TicketIssuer(IKeyProvider keyProvider, ITimeSource timeSource, TicketPolicy policy)
        {
            ticketPolicy = policy;
            this.timeSource = timeSource;
            this.keyProvider = keyProvider;
            // A consumer is built only for renewable policies, because only Renew uses it to
            // decode an existing ticket; with a non-renewable policy it stays null and Renew
            // throws before reaching it.
            if (policy.IsRenewable)
            {
                this.consumer = TicketMgtFactory.CreateTicketConsumer(this.keyProvider, this.timeSource);
            }
            else
            {
                consumer = null;
            }
        }

        /// <summary>
        /// Gets the key provider.
        /// </summary>
        public IKeyProvider KeyProvider
        {
            get { return keyProvider; }
        }

        /// <summary>
        /// Creates a ticket, without a generated ticket id.
        /// </summary>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket Create(string encryptedContent)
        {
            Ticket ticket = new Ticket();
            ticket.EncryptedContent = encryptedContent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a ticket.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket CreateUsingId(string ticketId, string encryptedContent)
        {
            Ticket ticket = new Ticket();
            ticket.Id = ticketId;
            ticket.EncryptedContent = encryptedContent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a child ticket.
        /// </summary>
        /// <param name="parent">Ticket to use as the parent of the newly created child ticket.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <returns>The new child ticket object.</returns>
        public ITicket Create(ITicket parent, string encryptedContent)
        {
            Ticket ticket = new Ticket();
            ticket.EncryptedContent = encryptedContent;
            ticket.ParentTicket = parent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a child ticket.
        /// </summary>
        /// <param name="parent">Ticket to use as the parent of the newly created child ticket.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <param name="signedContent">Content that will be signed in the ticket.</param>
        /// <returns>The new child ticket object.</returns>
        public ITicket Create(ITicket parent, string encryptedContent, string signedContent)
        {
            Ticket ticket = new Ticket();
            ticket.EncryptedContent = encryptedContent;
            ticket.SignedContent = signedContent;
            ticket.ParentTicket = parent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a ticket.
        /// </summary>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <param name="signedContent">Content that will be signed in the ticket.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket Create(string encryptedContent, string signedContent)
        {
            Ticket ticket = new Ticket();
            ticket.EncryptedContent = encryptedContent;
            ticket.SignedContent = signedContent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a ticket using a static ticket ID.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <param name="signedContent">Content that will be signed in the ticket.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket CreateUsingId(string ticketId, string encryptedContent, string signedContent)
        {
            Ticket ticket = new Ticket();
            ticket.Id = ticketId;
            ticket.EncryptedContent = encryptedContent;
            ticket.SignedContent = signedContent;
            return Create(ticket);
        }

        /// <summary>
        /// Creates a ticket using a static ticket ID.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <param name="onlineStatus">The ticket's online mode, which represents the state of clinician's workstation, whether it is online or offline for this specific login.</param>
        /// <param name="renewUntil">Toke renew time frame.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket CreateUsingOnlineStatus(string ticketId, string encryptedContent, bool onlineStatus, DateTime renewUntil)
        {
            return this.CreateUsingOnlineStatusAndSigningCapability(ticketId, encryptedContent, onlineStatus, renewUntil, null);
        }

        /// <summary>
        /// Creates a ticket using a static ticket ID.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="encryptedContent">Content that will be encrypted in the ticket.</param>
        /// <param name="onlineStatus">The ticket's online mode, which represents the state of clinician's workstation, whether it is online or offline for this specific login.</param>
        /// <param name="renewUntil">Toke renew time frame.</param>
        /// <param name="modelSigningTicket">If not null, the signing parameters from this "model" ticket will be included in the new ticket. This uses the same signing key so that online tickets sent by the client can be accepted offline.</param>
        /// <returns>The new ticket object.</returns>
        public ITicket CreateUsingOnlineStatusAndSigningCapability(string ticketId, string encryptedContent, bool onlineStatus, DateTime renewUntil, ITicket modelSigningTicket)
        {
            Ticket ticket = new Ticket();
            ticket.Id = ticketId;
            ticket.EncryptedContent = encryptedContent;
            ticket.Online = onlineStatus;
            ticket.RenewUntil = renewUntil;

            // Copying the model ticket's signing key, algorithm and length keeps signatures made
            // with the old ticket verifiable against the new one; a non-Ticket or null model
            // leaves signing fields empty so Create generates fresh ones when the policy can sign.
            Ticket s = modelSigningTicket as Ticket;
            if (s != null)
            {
                ticket.SigningAlgId = s.SigningAlgId;
                ticket.SigningKey = s.SigningKey;
                ticket.SignatureByteLength = s.SignatureByteLength;
            }

            return Create(ticket);
        }

        /// <summary>
        /// Creates a new Ticket from user credential content. Also creates the ticket's content, a random session identifier.
        /// </summary>
        /// <param name="ticket">The ticket object to create.</param>
        /// <returns>The created ticket object.</returns>
        private ITicket Create(Ticket ticket)
        {
            // The key and hash handles start at zero so the finally block can release them even
            // when import or hash creation throws part way through.
            CryptoApiContext context = CryptoApiContext.Instance;
            uint key = 0;
            uint hash = 0;
            try
            {
                IKey currentKey = keyProvider.Current;
                
                // The current key is read once and its id goes into the envelope, so a reader can
                // pick the matching key after the provider rotates to a newer one.
                key = context.ImportKey(context.EncryptionAlgorithm(currentKey.Algorithm), currentKey.Key);

                // Every value fed to this hash is prefixed with its attribute name, e.g. "expires"
                // followed by the tick count, so the same digits under different attributes give
                // different digests.
                hash = context.CreateHash(context.HashAlgorithm(ticketPolicy.IntegrityAlgorithm));

                // Generate an initialization vector block using a random number
                byte[] privateInitVector = context.GenerateRandom(context.GetKeyBlocksize(key));

                StringBuilder buffer = new StringBuilder();
                TextWriter writer = new StringWriter(buffer, CultureInfo.InvariantCulture);
                XmlWriter xmlInner = new XmlTextWriter(writer);

                xmlInner.WriteStartElement("ticket");

                // The online attribute is written only when false; a missing attribute therefore
                // has to be read as online.
                if (ticket.Online == false)
                {
                    xmlInner.WriteAttributeString("online", ticket.Online.ToString());
                }
                // Common ticket attributes

                // Expiry time
                if (ticketPolicy.Expires)
                {
                    // With a fixed expiry lifetime, expiry is clamped so it never passes
                    // RenewUntil; e.g. a one hour lifetime with twenty minutes of renewal left
                    // expires in twenty minutes. An unset RenewUntil (MinValue) skips the clamp.
                    ticket.Expires = timeSource.UtcNow.Add(ticketPolicy.Lifetime);
                    if (ticketPolicy.FixedExpiryLifetime
                        && ticket.RenewUntil != DateTime.MinValue
                        && ticket.Expires > ticket.RenewUntil)
                    {
                        ticket.Expires = ticket.RenewUntil;
                    }
                    // Ticks in the invariant culture give an exact, culture-independent value, so
                    // the hashed text and the written attribute match byte for byte.
                    string encodedExpires = ticket.Expires.Ticks.ToString(CultureInfo.InvariantCulture);

                    xmlInner.WriteAttributeString("expires", encodedExpires);
                    context.Hash(hash, Encoding.UTF8.GetBytes("expires" + encodedExpires));
                }

                // Signed content stays readable in the outer XML and is covered only by the
                // integrity hash, not by encryption.
                if (ticket.SignedContent != null)
                {
                    context.Hash(hash, Encoding.UTF8.GetBytes(ticket.SignedContent));
                    xmlInner.WriteStartElement("content");
                    xmlInner.WriteCData(ticket.SignedContent);
                    xmlInner.WriteEndElement();
                }

                // Write out the symmetric key and IV
                xmlInner.WriteStartElement("envelope");
                xmlInner.WriteAttributeString("keyId", currentKey.Id);
                context.Hash(hash, Encoding.UTF8.GetBytes("keyId" + currentKey.Id));
                string encodedInitVector = Convert.ToBase64String(privateInitVector);
                xmlInner.WriteAttributeString("IV", encodedInitVector);
                context.Hash(hash, Encoding.UTF8.GetBytes("IV" + encodedInitVector));

                ////
                // Build the outer, unencrypted part of the ticket.
                ////

                StringBuilder outBuffer = new StringBuilder();
                TextWriter outWriter = new StringWriter(outBuffer, CultureInfo.InvariantCulture);
                XmlWriter outXml = new XmlTextWriter(outWriter);
                // The hash is closed here, so anything written after this point (ids, renewal
                // time, encrypted content) is not covered by the ticket signature.
                string signature = Convert.ToBase64String(context.HashComplete(hash, null));
                
                outXml.WriteStartElement("envelope");

                // Identification
                outXml.WriteStartElement("ticketId");
                // A caller-supplied id is kept; only a null id is replaced by a random one, so
                // renewals keep the same ticket id.
                if (ticket.Id == null)
                {
                    // Generate a ticket id if the ticket's not already got one.
                    ticket.Id = GenerateTicketId();
                }
                outXml.WriteAttributeString("id", ticket.Id);
                outXml.WriteEndElement();

                // Parent ticket ID
                if (ticket.ParentTicket != null)
                {
                    outXml.WriteStartElement("parentId");
                    outXml.WriteAttributeString("id", ticket.ParentTicket.Id);
                    outXml.WriteEndElement();
                }

                // Ticket signature for integrity check
                outXml.WriteStartElement("ticketSig");
                outXml.WriteAttributeString("algid", ticketPolicy.IntegrityAlgorithm);
                outXml.WriteString(signature);
                outXml.WriteEndElement();

                // Ticket signing ability
                if (ticketPolicy.CanSign)
                {
                    outXml.WriteStartElement("signingKey");
                    // A signing key is generated only when the ticket has none, so renewed or
                    // modelled tickets keep their existing key and signature settings.
                    if (ticket.SigningKey == null)
                    {
                        if (ticketPolicy.TestSigningKey == null)
                        {
                            ticket.SigningKey = context.GenerateRandom(24);
                        }
                        else
                        {
                            ticket.SigningKey = ticketPolicy.TestSigningKey;
                        }
                        ticket.SigningAlgId = ticketPolicy.SigningAlgorithm;
                        ticket.SignatureByteLength = ticketPolicy.SignatureByteCount;
                    }
                    outXml.WriteAttributeString("algid", ticket.SigningAlgId);
                    outXml.WriteAttributeString("siglen", Convert.ToString(ticket.SignatureByteLength));
                    outXml.WriteString(Convert.ToBase64String(ticket.SigningKey));
                    outXml.WriteEndElement();
                }

                // Set the renew until time.
                if (ticketPolicy.IsRenewable && DateTime.MinValue == ticket.RenewUntil)
                {
                    // Use default renewal calculation
                    DateTime rus = timeSource.UtcNow + ticketPolicy.RenewalPeriod;
                    ticket.RenewUntil = rus;
                }

                // Renewability attributes
                outXml.WriteStartElement("renewUntil");
                // For a non-renewable policy with no supplied value this writes the ticks of
                // DateTime.MinValue, which is zero.
                outXml.WriteString(ticket.RenewUntil.Ticks.ToString(CultureInfo.InvariantCulture));
                outXml.WriteEndElement();

                // Write out the ticket content
                outXml.WriteStartElement("content");
                outXml.WriteCData(ticket.EncryptedContent);
                outXml.WriteEndElement();

                // End the outer envelope.
                outXml.Close();

                // This UTF-8 serialization of the inner envelope is what gets compressed and
                // encrypted; a reader must reverse these steps in the opposite order.
                byte[] bufferBytes = Encoding.UTF8.GetBytes(outBuffer.ToString());

                // Compress the content if required
                if (ticketPolicy.CompressContent)
                {
                    MemoryStream zippedDataStream = new MemoryStream();
                    GZipOutputStream compressedStream = new GZipOutputStream(zippedDataStream);
                    compressedStream.Write(bufferBytes, 0, bufferBytes.Length);
                    compressedStream.Close();
                    bufferBytes = zippedDataStream.ToArray();
                }

                // Encrypt the ticket content
                context.SetKeyIV(key, privateInitVector);
                byte[] encryptedContent = context.Encrypt(key, bufferBytes);

                // Write out parent ticket signature if required
                if (ticket.ParentTicket != null)
                {
                    // The parent signs the encrypted bytes, so this attribute can only be written
                    // after encryption and ties the child ticket to its parent.
                    string ticketSignature = ticket.ParentTicket.CreateSignature(encryptedContent);
                    xmlInner.WriteAttributeString("signature", ticketSignature);
                }

                // Append the encrypted content to the ticket.
                xmlInner.WriteBase64(encryptedContent, 0, encryptedContent.Length);

                // End the inner ticket envelope.
                xmlInner.WriteEndElement();

                // End the outer start element
                xmlInner.WriteEndElement();

                // Export the ticket xml
                xmlInner.Close();
                ticket.Xml = buffer.ToString();
            }
            finally
            {
                // Free crypto API resources
                context.DestroyHash(hash);
                hash = 0;
                context.DestroyKey(key);
                key = 0;
            }
            return ticket;
        }

        /// <summary>
        /// Renews a ticket, using the default Ticket object for rendering the renewed version.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="ticketXml">Content of the existing ticket</param>
        /// <returns>The renewed ticket object.</returns>
        public ITicket Renew(string ticketId, string ticketXml)
        {
            return Renew(ticketId, ticketXml, null);
        }

        /// <summary>
        /// Renews a ticket, using a renewer to transform the content before rendering the renewed version.
        /// </summary>
        /// <param name="ticketId">The ticket's unique identifier.</param>
        /// <param name="ticketXml">Content of the existing ticket</param>
        /// <param name="renewer">Object to help transform the content when it's renewed.</param>
        /// <returns>The renewed ticket object.</returns>
        /// <exception cref="XmlException"> occurs if the ticket is malformed in some way.</exception>
        /// <exception cref="TicketNotRenewableException">Occurs if the ticket policy doesn't support renewal.</exception>
        /// <exception cref="TicketRenewalFailedException">Occurs if something is wrong with the existing ticket.</exception>
        /// <exception cref="CryptographicException">If the ticket can't be decrypted.</exception>
        public ITicket Renew(string ticketId, string ticketXml, ITicketRenewal renewer)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(String.Format("Renewing ticket id: {0}", ticketId));
            }

            if (!ticketPolicy.IsRenewable)
            {
                log.Error("Ticket issuer does not support renewal.");
                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Ticket: id={0}", ticketId));
                }
                throw new TicketNotRenewableException("Ticket issuer does not support renewal.");
            }

            // Decoding runs before the id and renewal-time checks because both values come from
            // inside the decoded ticket.
            Ticket ticket =  (Ticket)consumer.Decode(ticketXml);

            if (log.IsDebugEnabled)
            {
                log.Debug(String.Format("Ticket id: {0} expires {1} and can be renewed until {2}",
                                        ticket.Id, ticket.Expires.ToString("u"), ticket.RenewUntil.ToString("u")));
            }

            // ticketId specified by client should still represent the ticket content, despite not containing any id reference.
            if (ticketId != ticket.Id)
            {
                log.Warn("invalid ticket id specified");
                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Expected ticket id {0}, received {1}", ticket.Id, ticketId));
                }
                throw new TicketRenewalFailedException("invalid ticket id specified");
            }

            // A ticket is still renewable at exactly its RenewUntil time; only a time strictly
            // past it is rejected.
            if (ticket.RenewUntil < timeSource.UtcNow)
            {
                log.Warn("Past renewal period");
                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Ticket: id={0}", ticketId));
                }

                throw new TicketRenewalFailedException("Past renewal period");
            }

            return Renew(ticket, renewer);
        }

        /// <summary>
        /// Renews a ticket.
        /// </summary>
        /// <param name="decodedTicket">Ticket to renew. Typically this will be a ticket decoded using an <see cref="ITicketConsumer"/> with the same key source.</param>
        /// <param name="renewer">An object that can transform the ticket contents if required.</param>
        /// <returns>The renewed ticket.</returns>
        public ITicket Renew(ITicket decodedTicket, ITicketRenewal renewer)
        {
            Ticket ticket = (Ticket)decodedTicket;

            // Without a fixed expiry lifetime each renewal slides the renewal window forward from
            // now; with it, the original RenewUntil is kept so the ticket's total lifetime is
            // capped.
            if (ticketPolicy.FixedExpiryLifetime == false)
            {
                // Extend the renewal time
                ticket.RenewUntil = timeSource.UtcNow + ticketPolicy.RenewalPeriod;
                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Ticket id {0}, extending RenewUntil to {1}", ticket.Id, ticket.RenewUntil.ToString("u")));
                }
            }

            // Renew the ticket content if required.
            if (renewer != null)
            {
                // The renewer runs after RenewUntil is updated, so it sees the new renewal time
                // and can change content before the ticket is rebuilt.
                renewer.Renew(ticket, timeSource);
            }

            return Create(ticket);
        }

        /// <summary>
        /// Generates a new, random ticket ID based on the ticket issuer settings.
        /// </summary>
        /// <returns>Generated ticket id.</returns>
        public string GenerateTicketId()
        {
            // Generate id by default using a random number
            return Convert.ToBase64String(CryptoApiContext.Instance.GenerateRandom(ticketPolicy.TicketIdByteCount));
        }

        /// <summary>
        /// Gets the ticket policy used by this class. Don't change the policy setting while tickets are being created.
        /// </summary>
        public TicketPolicy Policy
        {
            get { return ticketPolicy; }
        }

        /// <summary>
        /// Gets the source of the current UTC time.
        /// </summary>
        public ITimeSource TimeSource
        {
            get { return timeSource; }
        }
    }
}
