/*
 * One check that answers whether an email string is valid.
 */
namespace Jalralio.Common
{
    public interface IEmailValidator
    {
        bool IsEmailValid(string email);
    }
}
