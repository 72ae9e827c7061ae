// Replacement for the maker's Docmo_Common library: column mapping, password hashing and validation.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Docmo_Common.Infrastructure.Components
{
    /// <summary>
    /// The column names (display heading and/or database column) a property is filled from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DbFieldMapAttribute : Attribute
    {
        public DbFieldMapAttribute(params string[] names)
        {
            Names = names;
        }

        public string[] Names { get; private set; }
    }

    /// <summary>
    /// Salts and hashes passwords.
    /// </summary>
    public static class DocmoAuthSecurityProvider
    {
        /// <summary>
        /// Base64 of 32 random bytes from a cryptographic generator.
        /// </summary>
        public static string GenerateSalt()
        {
            var bytes = new byte[32];
            using (var generator = new RNGCryptoServiceProvider())
                generator.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Base64 of SHA-256 over the data followed by the salt.
        /// </summary>
        public static string ComputeHash(byte[] data, byte[] salt)
        {
            var input = new byte[data.Length + salt.Length];
            Buffer.BlockCopy(data, 0, input, 0, data.Length);
            Buffer.BlockCopy(salt, 0, input, data.Length, salt.Length);
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(input));
        }
    }

    /// <summary>
    /// Validates entities of type T.
    /// </summary>
    public interface IEntityValidator<T>
    {
        /// <summary>
        /// Validates the entity, blocking until done.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <returns>The errors found.</returns>
        EntityValidationResult Validate(T entity);

        /// <summary>
        /// Validates the entity.
        /// </summary>
        /// <param name="entity">The entity to validate.</param>
        /// <returns>The errors found.</returns>
        Task<EntityValidationResult> ValidateAsync(T entity);
    }

    public class EntityValidationResult
    {
        public EntityValidationResult()
        {
            ErrorMessages = new List<string>();
        }

        /// <summary>
        /// The errors, in the order they were added.
        /// </summary>
        public List<string> ErrorMessages { get; private set; }

        public bool IsValid
        {
            get { return ErrorMessages.Count == 0; }
        }

        public void AddError(string message)
        {
            ErrorMessages.Add(message);
        }
    }
}
